// Stand-in for Unity's UnityEngine.Debug: prints each line and keeps it in Engine.Log.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Write(message == null ? "Null" : message.ToString());
        }

        public static void LogWarning(object message)
        {
            // Unity adds no prefix; the log type carries the level.
            Write("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Write("Error: " + message);
        }

        private static void Write(string line)
        {
            Engine.Log.Add(line);
            Console.WriteLine(line);
        }
    }
}
