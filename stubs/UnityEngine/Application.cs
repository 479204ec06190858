// Stand-in for UnityEngine's Application and RuntimePlatform: platform, URLs and Quit are the host's
// (Host.platform, Host.openedUrls, Host.quitCalled, Host.streamingAssetsPath).
using System;

namespace UnityEngine
{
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
        Chinese = 6,
        English = 10,
        Unknown = 42
    }

    public static partial class Application
    {
        public static RuntimePlatform platform => Host.platform;
        public static bool isEditor => false;
        public static bool isPlaying => true;
        public static bool isMobilePlatform => Host.platform == RuntimePlatform.Android || Host.platform == RuntimePlatform.IPhonePlayer;
        public static string streamingAssetsPath => Host.streamingAssetsPath;
        public static string persistentDataPath => Host.persistentDataPath;
        public static string dataPath => Environment.CurrentDirectory;
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        public static string version { get; set; } = "1.0";
        public static string identifier { get; set; } = "com.game.stub";
        public static string productName { get; set; } = "Game";
        public static string companyName { get; set; } = "Company";
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;

        /// <summary>Recorded in Host.openedUrls.</summary>
        public static void OpenURL(string url)
        {
            Host.openedUrls.Add(url);
        }

        /// <summary>Sets Host.quitCalled.</summary>
        public static void Quit()
        {
            Host.quitCalled = true;
        }

        public static void Quit(int exitCode)
        {
            Host.quitCalled = true;
        }

        internal static void Reset()
        {
            targetFrameRate = -1;
            runInBackground = false;
        }
    }
}
