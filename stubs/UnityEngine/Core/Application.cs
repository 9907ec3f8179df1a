// Stand-in for the Unity engine: Application (paths from the BRILEMEX_DATA_DIR setting, version, quit and log events).
using System;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Application
    {
        /// <summary>The one setting for the player's folders: the environment variable BRILEMEX_DATA_DIR,
        /// else a "Brilemex" folder under the system's temporary folder.</summary>
        public const string DataDirVariable = "BRILEMEX_DATA_DIR";

        static string Root
        {
            get
            {
                var dir = Environment.GetEnvironmentVariable(DataDirVariable);
                return Path.GetFullPath(string.IsNullOrWhiteSpace(dir) ? Path.Combine(Path.GetTempPath(), "Brilemex") : dir);
            }
        }

        /// <summary>
        /// Each call creates the folder if it is missing and turns backslashes into forward
        /// slashes, so every path below sits under Root instead of in Unity's install-relative or
        /// platform-specific folders.
        /// </summary>
        static string Dir(params string[] parts)
        {
            var path = Path.Combine(new[] { Root }.Concat(parts).ToArray());
            Directory.CreateDirectory(path);
            return path.Replace('\\', '/');
        }

        /// <summary>The player's data folder, as Unity's &lt;install folder&gt;/&lt;product&gt;_Data.</summary>
        public static string dataPath => Dir(productName + "_Data");
        public static string streamingAssetsPath => Dir(productName + "_Data", "StreamingAssets");
        public static string persistentDataPath => Dir("PersistentData");
        public static string temporaryCachePath => Dir("Temp");
        public static string consoleLogPath => persistentDataPath + "/Player.log";

        /// <summary>
        /// Fixed values here; Unity reads these from the built player's settings.
        /// </summary>
        public static string version => "1.0.0";
        public static string productName => "Brilemex";
        public static string companyName => "Brilenia";
        public static string identifier => "com.Brilenia.Brilemex";
        public static string unityVersion => "6000.0.0f1";
        public static string buildGUID => "";
        /// <summary>
        /// Fixed answers: in Unity, isFocused follows the window's real focus, and isEditor and
        /// isPlaying depend on where the code runs.
        /// </summary>
        public static bool isEditor => false;
        public static bool isPlaying => true;
        public static bool isBatchMode => false;
        public static bool isFocused => true;
        public static bool runInBackground { get; set; } = true;
        public static int targetFrameRate { get; set; } = -1;
        public static RuntimePlatform platform =>
            OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;
        /// <summary>
        /// Parses the first word of the parent UI culture's English name, so a parent named
        /// "Portuguese" gives Portuguese; a word that matches no member gives English.
        /// </summary>
        public static SystemLanguage systemLanguage =>
            Enum.TryParse<SystemLanguage>(CultureInfo.CurrentUICulture.Parent.EnglishName.Split(' ')[0], true, out var l) ? l : SystemLanguage.English;

        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        public static event LogCallback logMessageReceivedThreaded;
        public static event Func<bool> wantsToQuit;
        public static event Action quitting;
        public static event Action<bool> focusChanged;

        // logMessageReceived is raised on the frame loop's thread (a message logged elsewhere is handed to it), the threaded one at once.
        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            try
            {
                logMessageReceivedThreaded?.Invoke(condition, stackTrace, type);
                if (logMessageReceived == null) return;
                // In Unity, a message logged off the main thread never reaches logMessageReceived;
                // here it is posted to the loop instead, and a throwing handler is written to
                // standard error.
                if (PlayerLoop.IsLoopThread) logMessageReceived(condition, stackTrace, type);
                else PlayerLoop.Post(() => logMessageReceived?.Invoke(condition, stackTrace, type));
            }
            catch (Exception e) { Console.Error.WriteLine(e); }
        }

        /// <summary>Logs the address; no browser is opened.</summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);

        /// <summary>Asks the frame loop to quit at the end of the frame, after wantsToQuit and quitting.</summary>
        public static void Quit() => Quit(0);
        public static void Quit(int exitCode)
        {
            PlayerLoop.ExitCode = exitCode;
            PlayerLoop.s_QuitRequested = true;
        }

        internal static bool RaiseWantsToQuit()
        {
            if (wantsToQuit == null) return true;
            foreach (Func<bool> f in wantsToQuit.GetInvocationList())
            {
                try { if (!f()) return false; }
                catch (Exception e) { Debug.LogException(e); }
            }
            return true;
        }

        internal static void RaiseQuitting()
        {
            try { quitting?.Invoke(); }
            catch (Exception e) { Debug.LogException(e); }
        }
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, LinuxPlayer = 13, LinuxEditor = 16 }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish,
        French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian,
        Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese,
        ChineseSimplified, ChineseTraditional, Hindi, Unknown
    }

    public static class Time
    {
        static readonly System.Diagnostics.Stopwatch s_Clock = System.Diagnostics.Stopwatch.StartNew();
        static double s_LastFrame = -1, s_Time, s_UnscaledTime;

        public static float time => (float)s_Time;
        public static double timeAsDouble => s_Time;
        public static float unscaledTime => (float)s_UnscaledTime;
        public static double unscaledTimeAsDouble => s_UnscaledTime;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        /// <summary>
        /// Same as deltaTime; Unity smooths it over recent frames.
        /// </summary>
        public static float smoothDeltaTime => deltaTime;
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        /// <summary>
        /// Follows time rather than stepping by fixedDeltaTime as in Unity.
        /// </summary>
        public static float fixedTime => (float)s_Time;
        public static double fixedTimeAsDouble => s_Time;
        public static float fixedUnscaledTime => (float)s_UnscaledTime;
        public static float maximumDeltaTime { get; set; } = 1f / 3f;
        public static int frameCount { get; private set; }
        public static float realtimeSinceStartup => (float)s_Clock.Elapsed.TotalSeconds;
        public static double realtimeSinceStartupAsDouble => s_Clock.Elapsed.TotalSeconds;
        /// <summary>
        /// Never reset by a scene load, unlike Unity.
        /// </summary>
        public static float timeSinceLevelLoad => (float)s_Time;
        /// <summary>When above zero, every frame advances by exactly this much, whatever the real time.</summary>
        public static float captureDeltaTime { get; set; }
        public static float captureFramerate { get => captureDeltaTime > 0 ? 1f / captureDeltaTime : 0f; set => captureDeltaTime = value > 0 ? 1f / value : 0f; }

        internal static void BeginFrame()
        {
            double now = s_Clock.Elapsed.TotalSeconds;
            double dt = s_LastFrame < 0 ? 0 : now - s_LastFrame;
            s_LastFrame = now;
            if (captureDeltaTime > 0) dt = captureDeltaTime;
            dt = Math.Min(dt, maximumDeltaTime);
            if (frameCount == 0 && captureDeltaTime <= 0) dt = 0;
            unscaledDeltaTime = (float)dt;
            deltaTime = (float)(dt * timeScale);
            s_UnscaledTime += dt;
            s_Time += dt * timeScale;
            frameCount++;
        }
    }
}
