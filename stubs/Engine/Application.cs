// Stand-in for the Unity engine: Application, Screen, the platform enums and SceneManager.
using System;

namespace UnityEngine
{
    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        // Raised for every Debug message, as in the engine.
        public static event LogCallback logMessageReceived;

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            var handler = logMessageReceived;
            if (handler != null) handler(condition, stackTrace, type);
        }

        public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }
        public static string persistentDataPath { get { return EngineHost.persistentDataPath; } }
        public static string streamingAssetsPath { get { return dataPath + "/StreamingAssets"; } }
        public static SystemLanguage systemLanguage { get { return EngineHost.systemLanguage; } }
        public static NetworkReachability internetReachability { get { return NetworkReachability.NotReachable; } }
        public static string loadedLevelName { get; internal set; } = "";
    }

    public static class Screen
    {
        public static int width { get { return EngineHost.s_ScreenWidth; } }
        public static int height { get { return EngineHost.s_ScreenHeight; } }
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2,
    }

    // Unity's values.
    public enum SystemLanguage
    {
        Afrikaans = 0, Arabic = 1, Basque = 2, Belarusian = 3, Bulgarian = 4, Catalan = 5, Chinese = 6, Czech = 7,
        Danish = 8, Dutch = 9, English = 10, Estonian = 11, Faroese = 12, Finnish = 13, French = 14, German = 15,
        Greek = 16, Hebrew = 17, Hungarian = 18, Icelandic = 19, Indonesian = 20, Italian = 21, Japanese = 22,
        Korean = 23, Latvian = 24, Lithuanian = 25, Norwegian = 26, Polish = 27, Portuguese = 28, Romanian = 29,
        Russian = 30, SerboCroatian = 31, Slovak = 32, Slovenian = 33, Spanish = 34, Swedish = 35, Thai = 36,
        Turkish = 37, Ukrainian = 38, Vietnamese = 39, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42,
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Scenes are engine content: the scene loaded holds what the host gave for it (EngineHost.Scenes), else
        // nothing. What DontDestroyOnLoad kept stays.
        // Called during a frame, the load happens at the end of that frame.
        public static void LoadScene(string sceneName) { EngineHost.LoadScene(sceneName); }
    }
}
