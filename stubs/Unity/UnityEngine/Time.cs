// Stand-in for UnityEngine.Time, Application, Screen, Debug and Input. Time advances by the
// engine's fixed simulated frame step; Input holds the keys the host presses.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        private static double s_Time, s_Unscaled, s_LevelLoad;
        private static float s_TimeScale = 1;

        public static float time => (float)s_Time;
        public static double timeAsDouble => s_Time;
        public static double unscaledTimeAsDouble => s_Unscaled;
        public static float timeSinceLevelLoad => (float)(s_Time - s_LevelLoad);
        public static float deltaTime => inFixedTimeStep ? fixedDeltaTime : s_DeltaTime;
        public static float unscaledDeltaTime { get; private set; }
        /// <summary>
        /// The default fixed step here is 1/60 s, while Unity's default Fixed Timestep is 0.02 s.
        /// </summary>
        public static float fixedDeltaTime { get; set; } = 1f / 60f;
        public static int frameCount { get; private set; }
        public static bool inFixedTimeStep { get; internal set; }
        private static float s_DeltaTime;

        public static float timeScale
        {
            get => s_TimeScale;
            set => s_TimeScale = Math.Max(0, value);
        }

        /// <summary>
        /// Each frame lasts exactly the step the engine passes in, so time and deltaTime are
        /// simulated here, not measured from a clock as in Unity.
        /// </summary>
        internal static void BeginFrame(float step)
        {
            frameCount++;
            unscaledDeltaTime = step;
            s_Unscaled += step;
            s_DeltaTime = step * s_TimeScale;
            s_Time += s_DeltaTime;
        }

        internal static void OnSceneLoaded() => s_LevelLoad = s_Time;
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16,
        WebGLPlayer = 17
    }

    public enum SystemLanguage
    {
        Arabic = 1, Chinese = 6, English = 10, French = 14, German = 15, Greek = 16, Hebrew = 17, Italian = 21, Persian = 41, Russian = 30, Spanish = 34, Turkish = 37, Unknown = 42
    }

    public delegate void LogCallback(string condition, string stackTrace, LogType type);

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Application
    {
        private static string s_PersistentDataPath;

        /// <summary>The folder of the save; the environment variable PERSISTENT_DATA_PATH sets it (default ./save).</summary>
        public static string persistentDataPath
        {
            get
            {
                if (s_PersistentDataPath == null)
                {
                    string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                    s_PersistentDataPath = Path.GetFullPath(string.IsNullOrEmpty(path) ? "save" : path);
                }
                return s_PersistentDataPath;
            }
        }

        /// <summary>
        /// version, platform and systemLanguage return fixed values here, while Unity reports the
        /// project's version, the platform it runs on and the user's language.
        /// </summary>
        public static string version => "1.0";
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static SystemLanguage systemLanguage => SystemLanguage.English;
        public static bool isPlaying => true;
        public static int targetFrameRate { get; set; } = -1;

        public static event LogCallback logMessageReceived;

        /// <summary>The URLs opened, in order; no browser is started.</summary>
        public static List<string> openedUrls = new List<string>();

        public static void OpenURL(string url)
        {
            openedUrls.Add(url);
            Debug.Log("OpenURL " + url);
        }

        internal static void RaiseLog(string message, string stack, LogType type) => logMessageReceived?.Invoke(message, stack, type);
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed at 1920 by 1080, while Unity reports the actual screen or window size.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
        public static int sleepTimeout { get; set; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Debug
    {
        /// <summary>False, as in a release player.</summary>
        public static bool isDebugBuild => false;

        public static void Log(object message) => Write(LogType.Log, message, null);
        public static void Log(object message, Object context) => Write(LogType.Log, message, context);
        public static void LogWarning(object message) => Write(LogType.Warning, message, null);
        public static void LogWarning(object message, Object context) => Write(LogType.Warning, message, context);
        public static void LogError(object message) => Write(LogType.Error, message, null);
        public static void LogError(object message, Object context) => Write(LogType.Error, message, context);
        public static void LogException(Exception exception) => LogException(exception, null);

        public static void LogException(Exception exception, Object context)
        {
            string text = $"{exception.GetType().Name}: {exception.Message}";
            Console.Out.WriteLine(text + Environment.NewLine + exception.StackTrace);
            Application.RaiseLog(text, exception.StackTrace ?? "", LogType.Exception);
        }

        public static void Assert(bool condition) { if (!condition) Write(LogType.Assert, "Assertion failed", null); }
        public static void Assert(bool condition, object message) { if (!condition) Write(LogType.Assert, message, null); }

        private static void Write(LogType type, object message, Object context)
        {
            string text = message?.ToString() ?? "Null";
            Console.Out.WriteLine(type == LogType.Log ? text : $"{type}: {text}");
            Application.RaiseLog(text, "", type);
        }
    }

    public static class Input
    {
        private static HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
        private static HashSet<KeyCode> s_Previous = new HashSet<KeyCode>();
        private static HashSet<KeyCode> s_Current = new HashSet<KeyCode>();

        /// <summary>Holds or releases a key; the host calls this for its key command.</summary>
        public static void SetKey(KeyCode key, bool down)
        {
            if (down) s_Held.Add(key); else s_Held.Remove(key);
        }

        internal static void BeginFrame()
        {
            s_Previous.Clear();
            s_Previous.UnionWith(s_Current);
            s_Current.Clear();
            s_Current.UnionWith(s_Held);
        }

        public static bool GetKey(KeyCode key) => s_Current.Contains(key);
        public static bool GetKeyDown(KeyCode key) => s_Current.Contains(key) && !s_Previous.Contains(key);
        public static bool GetKeyUp(KeyCode key) => !s_Current.Contains(key) && s_Previous.Contains(key);
    }

    public enum KeyCode
    {
        None = 0,
        Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308,
        Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
    }
}

namespace UnityEngine
{
    public static class SystemInfo
    {
        /// <summary>There is no device id here; Unity answers "n/a" then.</summary>
        public static string deviceUniqueIdentifier => "n/a";
    }
}
