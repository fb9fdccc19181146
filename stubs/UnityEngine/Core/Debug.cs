// Stand-in for Unity's Debug: messages go to standard error. (The game's own global Debug class silences its calls.)
using System;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>When false, Log and LogWarning print nothing; errors and exceptions always print.</summary>
        public static bool verbose = Environment.GetEnvironmentVariable("UNITY_LOG") == "1";

        public static bool isDebugBuild { get { return false; } }
        public static void Log(object message) { if (verbose) Console.Error.WriteLine(message); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogWarning(object message) { if (verbose) Console.Error.WriteLine("warning: " + message); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogError(object message) { Console.Error.WriteLine("error: " + message); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogException(Exception exception) { Console.Error.WriteLine("exception: " + exception); }
        public static void LogException(Exception exception, Object context) { LogException(exception); }
    }
}
