// Stand-in for Unity's UnityEngine.Debug: messages go to standard error (engine stand-in, see README).
using System;

namespace UnityEngine
{
    public static class Debug
    {
        // Off: messages are dropped (tests that make a lot of noise).
        public static bool Enabled { get; set; } = true;

        static void Write(string level, object message)
        {
            if (Enabled) Console.Error.WriteLine(level + (message ?? "Null"));
        }

        public static void Log(object message) => Write("", message);
        /// <summary>
        /// The context argument is ignored in this stub; Unity uses it to link the message to that
        /// object in the editor console.
        /// </summary>
        public static void Log(object message, Object context) => Write("", message);
        public static void LogFormat(string format, params object[] args) => Write("", string.Format(format, args));
        public static void LogFormat(Object context, string format, params object[] args) => Write("", string.Format(format, args));
        public static void LogWarning(object message) => Write("Warning: ", message);
        public static void LogWarning(object message, Object context) => Write("Warning: ", message);
        public static void LogError(object message) => Write("Error: ", message);
        public static void LogError(object message, Object context) => Write("Error: ", message);
        public static void LogException(Exception exception) => Write("Exception: ", exception);
        public static void LogException(Exception exception, Object context) => Write("Exception: ", exception);
    }
}

namespace UnityEngine
{
    public enum LogType { Error, Assert, Warning, Log, Exception }
}
