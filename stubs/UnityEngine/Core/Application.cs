// Stand-in for Unity's Application: paths, platform values and the old level-loading calls.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

    public static class Application
    {
        static string dataRoot = Path.Combine(Directory.GetCurrentDirectory(), "PlayerData");

        /// <summary>Where PlayerPrefs and the game's saves are kept; the host or a test sets it.</summary>
        public static string persistentDataPath
        {
            get { Directory.CreateDirectory(dataRoot); return dataRoot; }
            set { dataRoot = value; PlayerPrefs.Reload(); }
        }

        public static string temporaryCachePath { get { return Path.Combine(persistentDataPath, "Cache"); } }
        public static string streamingAssetsPath { get; set; } = Path.Combine(Directory.GetCurrentDirectory(), "StreamingAssets");
        public static string dataPath { get; set; } = Directory.GetCurrentDirectory();
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
        public static int targetFrameRate { get; set; } = -1;
        public static bool isPlaying { get { return true; } }
        public static string version { get; set; } = "1.0.0";

        /// <summary>The last URL the game asked the device to open.</summary>
        public static string lastOpenedUrl;
        public static void OpenURL(string url) { lastOpenedUrl = url; }

        public static bool quitRequested;
        public static void Quit() { quitRequested = true; }

        public static string loadedLevelName { get { return SceneManagement.SceneManager.GetActiveScene().name; } }
        public static void LoadLevel(string name) { SceneManagement.SceneManager.LoadScene(name); }
        public static AsyncOperation LoadLevelAsync(string name) { return SceneManagement.SceneManager.LoadSceneAsync(name); }
    }
}
