// Stand-in for Unity's engine (UnityEngine): Application, Screen and their enums, as src/ uses them.
// Settings: GAME_DATA_DIR (persistentDataPath, default ./gamedata), GAME_SERVER (unset = no network).
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, LinuxEditor }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum SystemLanguage { English, Korean, Spanish, Japanese, French, German, ChineseSimplified, ChineseTraditional, Russian, Unknown }

    public static class Application
    {
        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrEmpty(dir)) dir = "gamedata";
                dir = Path.GetFullPath(dir);
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        public static NetworkReachability internetReachability
        {
            get
            {
                return string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_SERVER"))
                    ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
            }
        }

        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

        // Stand-in: settable by the host/tests (the phone's language); default English.
        public static SystemLanguage systemLanguage = SystemLanguage.English;

        public static int targetFrameRate = -1;

        // Stand-in: the last URL the game asked to open (nothing is opened).
        public static string lastOpenedURL;

        public static void OpenURL(string url)
        {
            lastOpenedURL = url;
            Debug.Log("[Application] OpenURL " + url);
        }

        // Stand-in: true once the game asked to quit; the host ends its session after that command.
        public static bool quitRequested;
        public static event Action quitting;

        public static void Quit()
        {
            Debug.Log("[Application] Quit");
            quitRequested = true;
            if (quitting != null) quitting();
        }

        static Application()
        {
            EngineHost.Resetting += () => { quitRequested = false; lastOpenedURL = null; targetFrameRate = -1; systemLanguage = SystemLanguage.English; };
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    // No display: a fixed 720x1280 portrait screen (SetResolution changes it).
    public static class Screen
    {
        public static int width = 720;
        public static int height = 1280;
        public static bool fullScreen = true;
        public static int sleepTimeout = SleepTimeout.SystemSetting;

        public static void SetResolution(int w, int h, bool full)
        {
            width = w; height = h; fullScreen = full;
        }

        static Screen()
        {
            EngineHost.Resetting += () => { width = 720; height = 1280; fullScreen = true; sleepTimeout = SleepTimeout.SystemSetting; };
        }
    }
}
