// Stand-in for Unity's UnityEngine.Application and Screen (engine stand-in, see README): data folders under UNITY_DATA_PATH, Android platform.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

    public static class Application
    {
        // The data folder: the setting UNITY_DATA_PATH (read on every access), default ./PlayerData.
        internal static string DataRoot
        {
            get
            {
                string root = Environment.GetEnvironmentVariable("UNITY_DATA_PATH");
                return Path.GetFullPath(string.IsNullOrEmpty(root) ? "PlayerData" : root);
            }
        }

        static string Folder(string name)
        {
            string path = Path.Combine(DataRoot, name);
            Directory.CreateDirectory(path);
            return path;
        }

        public static string persistentDataPath => Folder("persistent");
        public static string temporaryCachePath => Folder("cache");
        public static string streamingAssetsPath => Folder("streamingAssets");
        public static string dataPath => Folder("data");

        public static RuntimePlatform platform => RuntimePlatform.Android;
        // The app's version: the setting APP_VERSION, default 1.0.0 (the version the master data is written for).
        public static string version
        {
            get { string v = Environment.GetEnvironmentVariable("APP_VERSION"); return string.IsNullOrEmpty(v) ? "1.0.0" : v; }
        }
        public static string identifier => "com.example.ballbattle";
        public static int targetFrameRate { get; set; } = -1;
        public static string loadedLevelName => SceneManagement.SceneManager.GetActiveScene().name;

        // Nothing is opened: the address is written to the log.
        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
    }

    public static class Screen
    {
        public static int width => 1080;
        public static int height => 1920;
    }
}
