// Stand-in for Unity's device and player statics: UnityEngine.Screen (720 x 1280), SystemInfo, Application
// (LoadLevelAsync through Engine) and Resources (assets the host registered).
using System;

namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get { return 720; } }
        public static int height { get { return 1280; } }
    }

    public static class SystemInfo
    {
        public static int graphicsMemorySize { get { return 1024; } }
    }

    public static class Application
    {
        public static string persistentDataPath { get { return Environment.CurrentDirectory; } }

        // Progress rises to 0.9 over a few frames; once allowSceneActivation is true the engine loads the scene.
        public static AsyncOperation LoadLevelAsync(int index)
        {
            AsyncOperation op = new AsyncOperation { sceneIndex = index };
            Engine.pendingLoad = op;
            return op;
        }
    }

    public static class Resources
    {
        public static Object Load(string path) { return Engine.LoadResource(path); }
        public static T Load<T>(string path) where T : Object { return Engine.LoadResource(path) as T; }
    }
}
