// Stand-in for UnityEngine's Application and RuntimePlatform: the player is always an Android phone; URLs and
// Quit are the host's (Host.openedUrls, Host.quitCalled, Host.streamingAssetsPath).
namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11
    }

    public static partial class Application
    {
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static string streamingAssetsPath => Host.streamingAssetsPath;
        public static int targetFrameRate { get; set; } = -1;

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

        internal static void Reset()
        {
            targetFrameRate = -1;
        }
    }
}
