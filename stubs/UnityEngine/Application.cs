// Stand-in for UnityEngine.Application (the Unity engine is not available here): a player on an
// Android phone, playing. persistentDataPath comes from the environment variable
// PERSISTENT_DATA_PATH, else a folder under the user's local application data.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXPlayer = 1, WindowsPlayer = 2, Android = 11, LinuxPlayer = 13, WebGLPlayer = 17 }

    public enum SystemLanguage { Chinese = 6, English = 10, French = 14, Japanese = 22, Korean = 23 }

    public enum ThreadPriority { Low = 0, BelowNormal = 1, Normal = 2, High = 4 }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public delegate void AdvertisingIdentifierCallback(string advertisingId, bool trackingEnabled, string errorMsg);

        public static event LogCallback logMessageReceived;

        public static bool isPlaying { get { return true; } }
        public static bool isEditor { get { return false; } }
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isMobilePlatform { get { return true; } }
        /// <summary>The phone's language, English unless the start or a test sets another (SetSystemLanguage is not a Unity API).</summary>
        public static SystemLanguage systemLanguage { get; private set; } = SystemLanguage.English;
        public static void SetSystemLanguage(SystemLanguage language) { systemLanguage = language; }
        public static string version { get { return "1.0"; } }
        public static string identifier { get { return "com.example.game"; } }
        public static int targetFrameRate { get; set; } = -1;
        public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.BelowNormal;

        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "game");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }

        public static void OpenURL(string url) { Console.WriteLine("[Application] OpenURL " + url); }

        static bool advertisingIdSupported = true;

        static Application() { EngineLoop.onReset += () => advertisingIdSupported = true; }

        /// <summary>Not a Unity API: until the next launch the id cannot be asked, as on the editor.</summary>
        public static void SetAdvertisingIdUnsupportedForTests() { advertisingIdSupported = false; }

        /// <summary>Offline: answers on the next frame with an empty id and tracking off; false and no answer where unsupported.</summary>
        public static bool RequestAdvertisingIdentifierAsync(AdvertisingIdentifierCallback delegateMethod)
        {
            if (!advertisingIdSupported) return false;
            Networking.Offline.NextFrame(() => delegateMethod("", false, "No advertising identifier offline"));
            return true;
        }

        public static void Quit() { EngineLoop.quitRequested = true; }

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            logMessageReceived?.Invoke(condition, stackTrace, type);
        }
    }
}
