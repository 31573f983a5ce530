// Part of the stand-in for the Unity engine: Application, Debug, Time, Input, Screen, SleepTimeout and SystemInfo,
// as on an Android device (values from Engine and the host machine).
using System;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

        // From the host's UI culture (English when it has none).
        public static SystemLanguage systemLanguage
        {
            get
            {
                var culture = CultureInfo.CurrentUICulture;
                while (!culture.IsNeutralCulture && !culture.Equals(CultureInfo.InvariantCulture)) culture = culture.Parent;
                if (culture.Equals(CultureInfo.InvariantCulture)) return SystemLanguage.English;
                if (culture.TwoLetterISOLanguageName == "zh") return SystemLanguage.Chinese;
                string n = culture.EnglishName.Split(' ', '(')[0];
                return Enum.TryParse(n, out SystemLanguage l) ? l : SystemLanguage.Unknown;
            }
        }

        public static string persistentDataPath
        {
            get { Directory.CreateDirectory(Engine.PersistentDataPath); return Engine.PersistentDataPath; }
        }

        /// <summary>
        /// Only appends the URL to Engine.OpenedUrls, unlike Unity, which hands it to the device to
        /// open.
        /// </summary>
        public static void OpenURL(string url) { Engine.OpenedUrls.Add(url); }
        /// <summary>
        /// Engine.Quit raises OnApplicationQuit, saves PlayerPrefs and sets Engine.QuitRequested
        /// but leaves the process running, unlike Unity on a device, which closes the app.
        /// </summary>
        public static void Quit() { Engine.Quit(); }
        public static void LoadLevel(string name) { Engine.LoadLevel(name); }

        // One handler, as in Unity 4 (a new registration replaces it; null removes it).
        public static void RegisterLogCallback(LogCallback handler) { Engine.LogHandler = handler; }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Log(LogType.Log, message, ""); }
        public static void LogWarning(object message) { Engine.Log(LogType.Warning, message, ""); }
        public static void LogError(object message) { Engine.Log(LogType.Error, message, ""); }
        public static void LogException(Exception exception)
        {
            Engine.Log(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace);
        }
    }

    public static class Time
    {
        public static float time { get { return (float)Engine.Now; } }
        public static float deltaTime { get { return Engine.Delta; } }
    }

    // What Engine.PressMouse / PressKey pressed, during the next frame only.
    public static class Input
    {
        public static bool GetMouseButtonDown(int button) { return Engine.MouseDown(button); }
        public static bool GetKeyDown(KeyCode key) { return Engine.KeyDown(key); }
    }

    public static class Screen
    {
        public static int width { get { return Engine.ScreenWidth; } }
        public static int height { get { return Engine.ScreenHeight; } }
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class SystemInfo
    {
        // Stable per machine: a hash of its name.
        public static string deviceUniqueIdentifier
        {
            get { return Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName))).ToLowerInvariant(); }
        }
        public static string deviceModel { get { return "Stand-in Android device"; } }
        public static string deviceName { get { return Environment.MachineName; } }
        public static string operatingSystem { get { return "Android OS (stand-in on " + Environment.OSVersion.VersionString + ")"; } }
        public static string graphicsDeviceName { get { return "Stand-in GPU (no rendering)"; } }
        public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }
        /// <summary>
        /// Always 0 in this stub, unlike Unity, which reports the graphics device's memory in
        /// megabytes.
        /// </summary>
        public static int graphicsMemorySize { get { return 0; } }
    }
}
