// Engine stand-in: UnityEngine.Debug (writes to the console).
using System;

namespace UnityEngine
{
    public static class Debug
    {

        /// <summary>
        /// The context is ignored here, while the Unity Editor uses it to link the log entry to
        /// that object.
        /// </summary>
        static void Write(string kind, object message, Object context)
        {
            string text = message == null ? "Null" : message.ToString();
            if (kind == null) Console.Out.WriteLine(text);
            else Console.Error.WriteLine(kind + ": " + text);
        }

        public static void Log(object message) { Write(null, message, null); }
        public static void Log(object message, Object context) { Write(null, message, context); }
        public static void LogWarning(object message) { Write("Warning", message, null); }
        public static void LogWarning(object message, Object context) { Write("Warning", message, context); }
        public static void LogError(object message) { Write("Error", message, null); }
        public static void LogError(object message, Object context) { Write("Error", message, context); }
        public static void LogException(Exception exception) { Write("Exception", exception, null); }
        public static void LogException(Exception exception, Object context) { Write("Exception", exception, context); }
    }
}
