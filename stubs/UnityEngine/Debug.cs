// Stand-in for UnityEngine's Debug: messages go to the Console and to Host.log.
using System;

namespace UnityEngine
{
    public static partial class Debug
    {
        private static void Write(string prefix, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            Host.log.Add(prefix + text);
            if (Host.echoLog)
            {
                Console.WriteLine(prefix + text);
            }
        }

        public static void Log(object message) => Write("", message);
        /// <summary>
        /// Unity marks the entry as an error instead of prefixing its text.
        /// </summary>
        public static void LogError(object message) => Write("Error: ", message);
        public static void LogException(Exception exception) => Write("Exception: ", exception);
    }
}
