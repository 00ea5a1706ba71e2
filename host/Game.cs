// Stand-in for the Unity player (host): starts the game at scene 0, runs frames and turns the commands into input and printouts.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// The Unity player's part: starts the game at scene 0, runs frames, and turns the typed
    /// commands (wait, tap, drag, screen, world) into input and printouts. Used by Program and by
    /// the tests.
    /// </summary>
    public class Game
    {
        public const int ScreenWidth = 720;
        public const int ScreenHeight = 1280;

        Game()
        {
        }

        /// <summary>
        /// Resets the engine, loads PlayerPrefs from prefsFile when given (in memory only
        /// otherwise), seeds Random and loads scene 0.
        /// </summary>
        public static Game Start(string prefsFile = null, int seed = 1)
        {
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            CultureInfo.CurrentUICulture = CultureInfo.InvariantCulture;

            Engine.Reset();
            PlayerPrefs.DeleteAll();
            if (prefsFile != null)
                PlayerPrefs.Load(prefsFile);
            UnityEngine.Random.InitState(seed);

            Engine.SetSceneBuilder(0, Scene0.Build);
            Engine.SetSceneBuilder(1, Scene1.Build);
            Engine.LoadScene(0);
            return new Game();
        }

        /// <summary>Runs frames for the given seconds of real time (60 frames a second).</summary>
        public void Wait(float seconds)
        {
            int frames = (int)Math.Round(seconds * 60.0);
            for (int i = 0; i < frames; i++)
                Engine.Frame();
        }

        /// <summary>
        /// Clicks the first active object named nameOrPath, or whose path ends with it when it
        /// holds a '/'. False when there is none.
        /// </summary>
        public bool Tap(string nameOrPath)
        {
            GameObject go = Find(nameOrPath);
            if (go == null)
                return false;
            NGUIHost.Click(go);
            return true;
        }

        /// <summary>
        /// Presses at the screen centre, moves dx pixels sideways over 0.1 s (6 frames), releases,
        /// and runs one frame after.
        /// </summary>
        public void Drag(float dx)
        {
            Vector3 start = new Vector3(ScreenWidth / 2f, ScreenHeight / 2f, 0f);
            Engine.SetPointer(true, start);
            Engine.Frame();
            const int steps = 6;
            for (int i = 1; i <= steps; i++)
            {
                Engine.SetPointer(true, start + new Vector3(dx * i / steps, 0f, 0f));
                Engine.Frame();
            }
            Engine.SetPointer(false, start + new Vector3(dx, 0f, 0f));
            Engine.Frame();
        }

        /// <summary>The UI as the player sees it (see Printer.Screen).</summary>
        public string Screen()
        {
            return Printer.Screen();
        }

        /// <summary>The 3D view: the ball and the obstacles ahead (see Printer.World).</summary>
        public string World()
        {
            return Printer.World();
        }

        /// <summary>Writes PlayerPrefs to the file given to Start (nothing without one).</summary>
        public void SavePrefs()
        {
            PlayerPrefs.Save();
        }

        /// <summary>
        /// Runs one command line and returns its output ("" for none). '#' starts a comment;
        /// blank lines do nothing.
        /// </summary>
        public string Run(string commandLine)
        {
            string line = StripComment(commandLine);
            if (line.Length == 0)
                return "";
            string command = line;
            string arg = "";
            int space = IndexOfSpace(line);
            if (space >= 0)
            {
                command = line.Substring(0, space);
                arg = line.Substring(space + 1).Trim();
            }
            switch (command.ToLowerInvariant())
            {
                case "wait":
                    {
                        float seconds;
                        if (!TryNumber(arg, out seconds) || seconds < 0)
                            return "bad number: " + arg;
                        Wait(seconds);
                        return "";
                    }
                case "tap":
                    if (arg.Length == 0)
                        return "tap needs a name";
                    return Tap(arg) ? "" : "no active " + arg;
                case "drag":
                    {
                        float dx;
                        if (!TryNumber(arg, out dx))
                            return "bad number: " + arg;
                        Drag(dx);
                        return "";
                    }
                case "screen":
                    return Screen();
                case "world":
                    return World();
                default:
                    return "unknown command: " + command + " (wait S, tap NAME, drag DX, screen, world)";
            }
        }

        /// <summary>The text before '#', trimmed.</summary>
        public static string StripComment(string commandLine)
        {
            if (commandLine == null)
                return "";
            int hash = commandLine.IndexOf('#');
            string line = hash >= 0 ? commandLine.Substring(0, hash) : commandLine;
            return line.Trim();
        }

        static int IndexOfSpace(string s)
        {
            for (int i = 0; i < s.Length; i++)
                if (char.IsWhiteSpace(s[i]))
                    return i;
            return -1;
        }

        static bool TryNumber(string s, out float value)
        {
            return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        }

        /// <summary>
        /// The first active object, scene roots depth-first in order, named name or (when it holds
        /// a '/') whose path ends with it.
        /// </summary>
        public static GameObject Find(string nameOrPath)
        {
            bool isPath = nameOrPath.Contains("/");
            foreach (GameObject root in Engine.SceneRoots())
            {
                if (root == null || !root.activeSelf)
                    continue;
                GameObject found = FindIn(root.transform, root.name, nameOrPath, isPath);
                if (found != null)
                    return found;
            }
            return null;
        }

        static GameObject FindIn(Transform t, string path, string wanted, bool isPath)
        {
            if (isPath ? (path == wanted || path.EndsWith("/" + wanted, StringComparison.Ordinal)) : t.name == wanted)
                return t.gameObject;
            for (int i = 0; i < t.childCount; i++)
            {
                Transform child = t.GetChild(i);
                if (!child.gameObject.activeSelf)
                    continue;
                GameObject found = FindIn(child, path + "/" + child.name, wanted, isPath);
                if (found != null)
                    return found;
            }
            return null;
        }
    }
}
