// Stand-in for the Unity engine: Time, Debug, Application, SystemInfo and Screen.
using System;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    /// <summary>Frame time: a fixed step of 1/30 s, scaled by timeScale.</summary>
    public static class Time
    {
        public const float Step = 1f / 30f;

        public static float timeScale { get; set; } = 1f;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        /// <summary>
        /// Unlike Unity, where this follows the wall clock, it grows only by the fixed steps of
        /// Advance, so it stands still within a frame.
        /// </summary>
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static int frameCount { get; private set; }

        private static float s_LevelLoadTime;

        internal static void Advance()
        {
            frameCount++;
            unscaledDeltaTime = Step;
            deltaTime = Step * timeScale;
            unscaledTime += unscaledDeltaTime;
            time += deltaTime;
        }

        internal static void LevelLoaded()
        {
            s_LevelLoadTime = time;
        }
    }

    /// <summary>Log output: each call prints one [log], [warning] or [error] line.</summary>
    public static class Debug
    {
        /// <summary>
        /// Always true in this stub, while Unity gives true only in the editor and in development
        /// builds.
        /// </summary>
        public static bool isDebugBuild { get { return true; } }

        private static void Write(string kind, object message)
        {
            StandIn.Engine.Print("[" + kind + "] " + Convert.ToString(message, CultureInfo.InvariantCulture));
        }

        public static void Log(object message) { Write("log", message); }
        public static void LogWarning(object message) { Write("warning", message); }
        public static void LogWarning(object message, Object context) { Write("warning", message); }
        public static void LogError(object message) { Write("error", message); }
        public static void LogError(object message, Object context) { Write("error", message); }
        /// <summary>
        /// Only the exception's type name and message are printed; Unity also logs the stack trace.
        /// </summary>
        public static void LogException(Exception exception) { Write("error", exception.GetType().Name + ": " + exception.Message); }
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
        LinuxEditor = 16
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English,
        Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian,
        Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian,
        Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified,
        ChineseTraditional, Unknown, Hungarian = 18
    }

    /// <summary>The running application: the host sets its data folder, language and network state.</summary>
    public static class Application
    {
        private static string s_PersistentDataPath = Path.Combine(Path.GetTempPath(), "puppy-data");

        public static string persistentDataPath
        {
            get { return s_PersistentDataPath; }
            set { s_PersistentDataPath = Path.GetFullPath(value); Directory.CreateDirectory(s_PersistentDataPath); }
        }

        public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }
        public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static string version { get; set; } = "1.0";
        public static string identifier { get; set; } = "com.telratia.puppies";
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        /// <summary>
        /// Nothing is opened, unlike in Unity; the link is only printed.
        /// </summary>
        public static void OpenURL(string url)
        {
            StandIn.Engine.Print("[url] " + url);
        }

        public static void Quit()
        {
            StandIn.Engine.Print("[quit]");
            StandIn.Engine.Quit();
        }
    }

    /// <summary>The device; its identifier stays the same for a data folder.</summary>
    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get
            {
                byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(Application.persistentDataPath));
                return Convert.ToHexString(hash).ToLowerInvariant();
            }
        }

        public static string deviceModel { get; set; } = "StandIn Player";
        public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
    }

    public enum ScreenOrientation
    {
        Unknown = 0,
        Portrait = 1,
        PortraitUpsideDown = 2,
        LandscapeLeft = 3,
        LandscapeRight = 4,
        AutoRotation = 5,
        Landscape = 3
    }

    /// <summary>The screen: the host sets its size with --screen.</summary>
    public static class Screen
    {
        private static int s_Width = 1280;
        private static int s_Height = 720;

        public static int width { get { return s_Width; } }
        public static int height { get { return s_Height; } }
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
        public static bool autorotateToPortrait { get; set; }
        public static bool autorotateToPortraitUpsideDown { get; set; }
        public static bool autorotateToLandscapeLeft { get; set; } = true;
        public static bool autorotateToLandscapeRight { get; set; } = true;

        /// <summary>
        /// The fullscreen flag is ignored, and unlike Unity the call also sets the orientation from
        /// the new aspect unless it is AutoRotation.
        /// </summary>
        public static void SetResolution(int w, int h, bool fullscreen)
        {
            s_Width = w;
            s_Height = h;
            if (orientation != ScreenOrientation.AutoRotation)
            {
                orientation = w >= h ? ScreenOrientation.LandscapeLeft : ScreenOrientation.Portrait;
            }
        }
    }
}
