// Stand-in for Unity's UnityEngine.Debug: log lines go to standard error (standard output is the host's screen).
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static bool isDebugBuild { get { return true; } }

        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
        public static void LogException(Exception e) { LastException = e; Console.Error.WriteLine("Exception: " + e); }

        // The last exception a callback threw (the engine logs it and goes on); Engine.Reset clears it.
        public static Exception LastException { get; internal set; }
    }
}
