// Stand-in for Unity (UnityEngine.Debug, LogType): logs to the console.
using System;

namespace UnityEngine
{
    public enum LogType { Error, Warning = 2, Log, Exception }

    public static class Debug
    {
        public static bool isDebugBuild => true;
        static void Write(LogType type, object message) => Console.WriteLine(type == LogType.Log ? "" + message : "[" + type + "] " + message);
        public static void Log(object message) => Write(LogType.Log, message);
        public static void LogWarning(object message) => Write(LogType.Warning, message);
        public static void LogError(object message) => Write(LogType.Error, message);
        public static void LogException(Exception e) => Write(LogType.Exception, e);
    }
}
