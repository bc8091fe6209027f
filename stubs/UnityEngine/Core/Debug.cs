// Stand-in for Unity's UnityEngine.Debug (prints to standard output and keeps the lines for tests).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Debug
    {
        // What was logged since EngineLoop.Reset (stand-in API).
        public static readonly List<string> Lines = new List<string>();

        /// <summary>
        /// Always false, unlike Unity, where it is true in the Editor and in development builds.
        /// </summary>
        public static bool isDebugBuild
        {
            get { return false; }
        }

        static void Write(string line)
        {
            Lines.Add(line);
            Console.WriteLine(line);
        }

        static string Text(object message)
        {
            return message == null ? "Null" : message.ToString();
        }

        public static void Log(object message)
        {
            Write(Text(message));
        }

        public static void Log(object message, Object context)
        {
            Write(Text(message));
        }

        public static void LogWarning(object message)
        {
            Write("Warning: " + Text(message));
        }

        public static void LogWarning(object message, Object context)
        {
            Write("Warning: " + Text(message));
        }

        public static void LogError(object message)
        {
            Write("Error: " + Text(message));
        }

        public static void LogError(object message, Object context)
        {
            Write("Error: " + Text(message));
        }

        public static void LogFormat(string format, params object[] args)
        {
            Write(string.Format(format, args));
        }

        public static void LogFormat(Object context, string format, params object[] args)
        {
            Write(string.Format(format, args));
        }

        public static void LogException(Exception exception)
        {
            Write("Exception: " + exception);
        }

        public static void LogException(Exception exception, Object context)
        {
            Write("Exception: " + exception);
        }

        /// <summary>
        /// Draws nothing, where Unity shows the line in the Scene view; the other DrawLine and
        /// DrawRay overloads are empty as well.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end)
        {
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f, bool depthTest = true)
        {
        }

        public static void DrawRay(Vector3 start, Vector3 dir)
        {
        }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration = 0f, bool depthTest = true)
        {
        }
    }
}
