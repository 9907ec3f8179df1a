// Stand-in for the Unity engine: Debug, writing the log to the console and to Application.consoleLogPath, and raising Application.logMessageReceived.
using System;
using System.Diagnostics;
using System.IO;

namespace UnityEngine
{
    public static class Debug
    {
        static readonly object s_Lock = new object();
        static StreamWriter s_File;

        /// <summary>
        /// Fixed at false in this stub, unlike Unity, which gives true in the editor and in
        /// development builds.
        /// </summary>
        public static bool isDebugBuild => false;
        public static bool developerConsoleVisible { get; set; }

        public static void Log(object message) => Write(LogType.Log, message, null);
        /// <summary>
        /// The context object is ignored here; Unity uses it to select the object in the editor
        /// when the message is clicked.
        /// </summary>
        public static void Log(object message, Object context) => Write(LogType.Log, message, null);
        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
        public static void LogFormat(Object context, string format, params object[] args) => Log(string.Format(format, args));
        public static void LogWarning(object message) => Write(LogType.Warning, message, null);
        public static void LogWarning(object message, Object context) => LogWarning(message);
        public static void LogWarningFormat(string format, params object[] args) => LogWarning(string.Format(format, args));
        public static void LogError(object message) => Write(LogType.Error, message, null);
        public static void LogError(object message, Object context) => LogError(message);
        public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));
        public static void LogException(Exception exception) => Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace);
        public static void LogException(Exception exception, Object context) => LogException(exception);

        public static void Assert(bool condition) { if (!condition) Write(LogType.Assert, "Assertion failed", null); }
        public static void Assert(bool condition, object message) { if (!condition) Write(LogType.Assert, message, null); }
        public static void Assert(bool condition, object message, Object context) => Assert(condition, message);
        public static void Assert(bool condition, string message) { if (!condition) Write(LogType.Assert, message, null); }
        public static void AssertFormat(bool condition, string format, params object[] args) { if (!condition) Write(LogType.Assert, string.Format(format, args), null); }

        // Nothing is drawn.
        public static void DrawLine(Vector3 start, Vector3 end, Color color = default, float duration = 0f, bool depthTest = true) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color = default, float duration = 0f, bool depthTest = true) { }
        /// <summary>
        /// Empty in this stub, unlike Unity, which pauses the editor.
        /// </summary>
        public static void Break() { }

        static void Write(LogType type, object message, string stackTrace)
        {
            string text = message?.ToString() ?? "Null";
            stackTrace ??= type == LogType.Log || type == LogType.Warning ? "" : new StackTrace(2, false).ToString();
            string line = type switch
            {
                LogType.Warning => "Warning: " + text,
                LogType.Error => "Error: " + text,
                LogType.Assert => "Assertion: " + text,
                LogType.Exception => text + Environment.NewLine + stackTrace,
                _ => text,
            };
            lock (s_Lock)
            {
                (type == LogType.Log || type == LogType.Warning ? Console.Out : Console.Error).WriteLine(line);
                try
                {
                    if (s_File == null)
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(Application.consoleLogPath));
                        s_File = new StreamWriter(new FileStream(Application.consoleLogPath, FileMode.Create, FileAccess.Write, FileShare.ReadWrite)) { AutoFlush = true };
                    }
                    s_File.WriteLine(line);
                }
                catch (IOException) { }
                catch (UnauthorizedAccessException) { }
            }
            Application.RaiseLog(text, stackTrace, type);
        }
    }

    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }
}
