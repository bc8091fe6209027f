// Stand-in for Unity's UnityEngine.Application (a headless desktop player; data path from a setting).
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13
    }

    public enum SystemLanguage
    {
        English = 10,
        French = 14,
        German = 15,
        Italian = 21,
        Japanese = 22,
        Korean = 23,
        Portuguese = 28,
        Russian = 30,
        Spanish = 34,
        ChineseSimplified = 40,
        ChineseTraditional = 41,
        Unknown = 42
    }

    public static class Application
    {
        static string s_PersistentDataPath;
        static SystemLanguage s_SystemLanguage = SystemLanguage.English;

        // PERSISTENT_DATA_PATH, else ./PersistentData; SetPersistentDataPath overrides both.
        public static string persistentDataPath
        {
            get
            {
                string path = s_PersistentDataPath ?? Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Directory.GetCurrentDirectory(), "PersistentData");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static void SetPersistentDataPath(string path)
        {
            s_PersistentDataPath = path;
        }

        public static string dataPath
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Data"); }
        }

        /// <summary>
        /// Always false, unlike Unity, where it is true inside the Editor.
        /// </summary>
        public static bool isEditor
        {
            get { return false; }
        }

        /// <summary>
        /// Always LinuxPlayer, unlike Unity, which reports the platform that is actually running.
        /// </summary>
        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.LinuxPlayer; }
        }

        public static SystemLanguage systemLanguage
        {
            get { return s_SystemLanguage; }
        }

        public static void SetSystemLanguage(SystemLanguage language)
        {
            s_SystemLanguage = language;
        }

        public static int targetFrameRate { get; set; } = -1;

        public static bool QuitRequested { get; internal set; }

        /// <summary>
        /// The process keeps running here, unlike a Unity player, which exits; callers can read
        /// QuitRequested instead.
        /// </summary>
        public static void Quit()
        {
            QuitRequested = true;
            EngineLoop.SendQuit();
        }

        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL: " + url);
        }

        public static void CaptureScreenshot(string filename, int superSize = 0)
        {
            Debug.Log("CaptureScreenshot (nothing written): " + filename);
        }
    }
}
