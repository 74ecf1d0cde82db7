// Engine stand-in: UnityEngine.Application, Screen, SystemInfo and SystemLanguage as plain values.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static string dataPath { get { return EngineHost.AssetsRoot; } }
        public static string streamingAssetsPath { get { return Path.Combine(EngineHost.AssetsRoot, "StreamingAssets"); } }

        public static string persistentDataPath
        {
            get
            {
                Directory.CreateDirectory(EngineHost.PersistentDataPath);
                return EngineHost.PersistentDataPath;
            }
        }

        public static string temporaryCachePath
        {
            get
            {
                string p = Path.Combine(EngineHost.PersistentDataPath, "cache");
                Directory.CreateDirectory(p);
                return p;
            }
        }

        public static bool isPlaying { get { return true; } }
        /// <summary>
        /// Always LinuxPlayer here; Unity reports the platform actually running.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static string version { get { return "1.0"; } }
        /// <summary>
        /// Always English here; Unity reports the operating system's language.
        /// </summary>
        public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }

        /// <summary>
        /// Both only log here; Unity opens the URL and quits the player.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }
        public static void Quit() { Debug.Log("Application.Quit"); }
    }

    public enum RuntimePlatform
    {
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13
    }

    public enum SystemLanguage
    {
        Chinese = 6,
        English = 10,
        Indonesian = 20,
        Thai = 36,
        Vietnamese = 39,
        ChineseSimplified = 40,
        ChineseTraditional = 41,
        Unknown = 42
    }

    public static class Screen
    {
        static Screen()
        {
            width = 1280;
            height = 720;
        }

        /// <summary>
        /// Settable here, starting at 1280 by 720, while Unity's are read-only and report the real
        /// screen size.
        /// </summary>
        public static int width { get; set; }
        public static int height { get; set; }
        public static int sleepTimeout { get; set; }
    }

    public static class SystemInfo
    {
        public static string deviceModel { get { return "Desktop"; } }
        public static int systemMemorySize { get { return 4096; } }
        public static string deviceUniqueIdentifier { get { return Environment.MachineName; } }
    }
}
