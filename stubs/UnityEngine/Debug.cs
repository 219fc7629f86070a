// Stand-in for the Unity engine (UnityEngine): Debug logging to the console, LogType and UnityException. Not Unity's code.
using System;

namespace UnityEngine
{
    public enum LogType { Error = 0, Warning = 2, Log = 3, Exception = 4 }

    public class UnityException : Exception
    {
        public UnityException() : base("A Unity Runtime error occurred!") { }
        public UnityException(string message) : base(message) { }
    }

    public static class Debug
    {
        static string Text(object message) => message is null ? "Null" : message.ToString();

        static void Write(LogType type, string condition, string stackTrace)
        {
            string prefix = type switch
            {
                LogType.Log => "[Log] ",
                LogType.Warning => "[Warning] ",
                LogType.Exception => "[Exception] ",
                _ => "[Error] "
            };
            Console.Out.WriteLine(prefix + condition);
            Application.RaiseLog(condition, stackTrace, type);
        }

        public static void Log(object message) => Write(LogType.Log, Text(message), "");
        /// <summary>
        /// The context object is ignored here; Unity uses it to link the log entry to that object
        /// in the Editor.
        /// </summary>
        public static void Log(object message, Object context) => Log(message);
        public static void LogWarning(object message) => Write(LogType.Warning, Text(message), "");
        public static void LogWarning(object message, Object context) => LogWarning(message);
        public static void LogError(object message) => Write(LogType.Error, Text(message), "");
        public static void LogError(object message, Object context) => LogError(message);
        public static void LogException(Exception exception)
            => Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message + " " + (exception.StackTrace ?? "").Split('\n')[0].Trim(), exception.StackTrace ?? "");
        public static void LogException(Exception exception, Object context) => LogException(exception);

        /// <summary>
        /// Draws nothing; Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }
}
