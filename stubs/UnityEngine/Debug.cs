// Stand-in for Unity's Debug: log lines go to the console and to the driver's log.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Driver.Report(message == null ? "Null" : message.ToString());
        }

        public static void Log(object message, Object context)
        {
            Log(message);
        }

        public static void LogError(object message)
        {
            Driver.Report("Error: " + message);
        }

        public static void LogException(Exception exception)
        {
            Driver.Report("Error: " + exception);
        }

        /// <summary>Nothing is drawn here.</summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color = default(Color), float duration = 0f)
        {
        }
    }
}
