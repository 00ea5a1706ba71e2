// Stand-in for the Unity player (host): the start: reads the commands from a script or standard input and saves PlayerPrefs at the end.
using System;
using System.IO;
using System.Text;

namespace Host
{
    /// <summary>
    /// dotnet run --project host -- [--prefs FILE] [SCRIPT]
    /// Starts the game and runs the commands of SCRIPT (or standard input), one a line, each echoed
    /// as "> command" and followed by its output; saves PlayerPrefs at the end.
    /// </summary>
    public static class Program
    {
        const string Usage = "usage: dotnet run --project host -- [--prefs FILE] [SCRIPT]\n" +
            "commands: wait S | tap NAME | drag DX | screen | world   (# starts a comment)";

        public static int Main(string[] args)
        {
            Console.OutputEncoding = new UTF8Encoding(false);
            string prefs = "game-prefs.txt";
            string script = null;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--prefs" && i + 1 < args.Length)
                {
                    prefs = args[++i];
                }
                else if (args[i] == "-h" || args[i] == "--help")
                {
                    Console.WriteLine(Usage);
                    return 0;
                }
                else if (script == null && !args[i].StartsWith("--"))
                {
                    script = args[i];
                }
                else
                {
                    Console.Error.WriteLine(Usage);
                    return 2;
                }
            }

            TextReader input;
            if (script != null)
            {
                if (!File.Exists(script))
                {
                    Console.Error.WriteLine("no such script: " + script);
                    return 2;
                }
                input = new StreamReader(script, Encoding.UTF8);
            }
            else
            {
                Console.InputEncoding = Encoding.UTF8;
                input = Console.In;
            }

            Game game = Game.Start(prefs);
            string line;
            while ((line = input.ReadLine()) != null)
            {
                string command = Game.StripComment(line);
                if (command.Length == 0)
                    continue;
                Console.WriteLine("> " + command);
                string output;
                try
                {
                    output = game.Run(command);
                }
                catch (Exception e)
                {
                    // The game's own faults go to standard error; the run goes on, as a player
                    // keeps running after an exception in a script.
                    Console.Error.WriteLine(e);
                    output = "";
                }
                if (output.Length > 0)
                    Console.WriteLine(output.TrimEnd('\n'));
                Console.Out.Flush();
            }
            game.SavePrefs();
            return 0;
        }
    }
}
