// Stand-in of UnityEngine's small statics: Time (advanced by EngineLoop), Debug (to standard output), Application, Screen, Cursor, SystemInfo, QualitySettings.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        internal static double s_Time, s_Unscaled, s_FixedTime, s_LevelLoad;
        static float s_TimeScale = 1f;

        public static float time { get { return (float)s_Time; } }
        public static float unscaledTime { get { return (float)s_Unscaled; } }
        /// <summary>
        /// realtimeSinceStartup here is the unscaled sum of the frame steps that Advance adds, not
        /// wall-clock time since startup as in Unity.
        /// </summary>
        public static float realtimeSinceStartup { get { return (float)s_Unscaled; } }
        public static float timeSinceLevelLoad { get { return (float)(s_Time - s_LevelLoad); } }
        public static float fixedTime { get { return (float)s_FixedTime; } }
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        /// <summary>
        /// smoothDeltaTime returns deltaTime unchanged, without the smoothing over frames that
        /// Unity applies.
        /// </summary>
        public static float smoothDeltaTime { get { return deltaTime; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; private set; }

        public static float timeScale
        {
            get { return s_TimeScale; }
            set { s_TimeScale = Math.Max(0f, value); }
        }

        internal static void Advance(float frame)
        {
            frameCount++;
            unscaledDeltaTime = frame;
            deltaTime = frame * s_TimeScale;
            // Each frame overwrites fixedDeltaTime with its scaled step and adds that step to
            // fixedTime, whereas in Unity fixedDeltaTime is a setting that frames leave alone.
            fixedDeltaTime = deltaTime;
            s_Time += deltaTime;
            s_Unscaled += frame;
            s_FixedTime += deltaTime;
        }

        internal static void ResetTime()
        {
            s_Time = s_Unscaled = s_FixedTime = s_LevelLoad = 0;
            s_TimeScale = 1f;
            deltaTime = unscaledDeltaTime = 0f;
            fixedDeltaTime = 0.02f;
            frameCount = 0;
        }
    }

    public static class Debug
    {
        public static bool isDebugBuild { get { return true; } }

        public static void Log(object message) { Console.Out.WriteLine(Str(message)); }
        /// <summary>
        /// The context object is dropped; Unity uses it to link the message to an object in the
        /// editor.
        /// </summary>
        public static void Log(object message, Object context) { Log(message); }
        public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
        public static void LogWarning(object message) { Console.Out.WriteLine("Warning: " + Str(message)); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogWarningFormat(string format, params object[] args) { LogWarning(string.Format(format, args)); }
        public static void LogError(object message) { Console.Out.WriteLine("Error: " + Str(message)); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
        public static void LogException(Exception exception) { Console.Out.WriteLine("Exception: " + exception); }
        public static void LogException(Exception exception, Object context) { LogException(exception); }
        /// <summary>
        /// DrawLine, DrawRay and Break do nothing here; in Unity they draw lines in the editor's
        /// views or pause the editor.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color = default(Color), float duration = 0f, bool depthTest = true) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color = default(Color), float duration = 0f, bool depthTest = true) { }
        public static void Break() { }

        static string Str(object message) { return message == null ? "Null" : message.ToString(); }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11,
        LinuxPlayer = 13, LinuxEditor = 16, PS4 = 25, XboxOne = 27, Switch = 32
    }

    public enum SystemLanguage { English = 10, French = 14, German = 15, Russian = 30, Spanish = 34, Unknown = 42 }

    public static class Application
    {
        static string s_PersistentDataPath;

        public static bool isPlaying { get { return true; } }
        public static bool isEditor { get { return false; } }
        public static bool isFocused { get { return true; } }
        public static bool runInBackground { get; set; }
        public static int targetFrameRate { get; set; } = -1;
        public static string version { get; set; } = "1.0";
        public static string productName { get; set; } = "PartyHard";
        public static string companyName { get; set; } = "Pinokl";
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;

        public static RuntimePlatform platform
        {
            get
            {
                if (OperatingSystem.IsWindows()) return RuntimePlatform.WindowsPlayer;
                return OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;
            }
        }

        // Where saves and PlayerPrefs go; the host or the tests may point it elsewhere.
        public static string persistentDataPath
        {
            get
            {
                if (s_PersistentDataPath == null)
                {
                    string local = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                    if (string.IsNullOrEmpty(local)) local = Path.GetTempPath();
                    s_PersistentDataPath = Path.Combine(local, companyName, productName);
                }
                Directory.CreateDirectory(s_PersistentDataPath);
                return s_PersistentDataPath;
            }
            // This setter has no counterpart in Unity, where persistentDataPath is read-only.
            set { s_PersistentDataPath = value; }
        }

        public static string dataPath { get { return Resources.Root ?? AppContext.BaseDirectory; } }

        public static void Quit() { EngineLoop.QuitRequested = true; }

        /// <summary>
        /// This only logs the address; Unity opens it with the system's handler.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }
    }

    public struct Resolution
    {
        public int width;
        public int height;
        public int refreshRate;

        public override string ToString() { return width + " x " + height + " @ " + refreshRate + "Hz"; }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen { get; set; } = true;
        public static float dpi { get { return 96f; } }

        public static Resolution currentResolution { get { return new Resolution { width = width, height = height, refreshRate = 60 }; } }

        public static Resolution[] resolutions
        {
            get
            {
                return new[]
                {
                    new Resolution { width = 1280, height = 720, refreshRate = 60 },
                    new Resolution { width = 1600, height = 900, refreshRate = 60 },
                    new Resolution { width = 1920, height = 1080, refreshRate = 60 }
                };
            }
        }

        public static void SetResolution(int w, int h, bool full)
        {
            width = w;
            height = h;
            fullScreen = full;
        }
    }

    public enum CursorLockMode { None = 0, Locked = 1, Confined = 2 }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
        public static CursorLockMode lockState { get; set; }
    }

    public static class SystemInfo
    {
        public static string deviceName { get { return Environment.MachineName; } }
        /// <summary>
        /// These device and graphics strings are fixed here instead of being read from the hardware
        /// as Unity does.
        /// </summary>
        public static string deviceModel { get { return "PC"; } }
        public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }
        public static bool supportsImageEffects { get { return true; } }
        public static string graphicsDeviceName { get { return "Headless"; } }
        public static string graphicsDeviceVendor { get { return "None"; } }
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;
    }
}
