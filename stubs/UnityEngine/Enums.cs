// Part of the stand-in for the Unity engine: enums (KeyCode, LogType, RuntimePlatform, SystemLanguage, TextAnchor)
// with Unity's values.
namespace UnityEngine
{
    public enum KeyCode
    {
        Escape = 27, Space = 32,
    }

    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public enum RuntimePlatform
    {
        Android = 11,
    }

    /// <summary>
    /// Lacks Unity's ChineseSimplified (40) and ChineseTraditional (41); the values shown match
    /// Unity's.
    /// </summary>
    public enum SystemLanguage
    {
        Afrikaans = 0, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
        Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean,
        Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish,
        Swedish, Thai, Turkish, Ukrainian, Vietnamese, Unknown = 42,
    }

    public enum TextAnchor
    {
        UpperLeft = 0, UpperCenter, LowerCenter = 7,
    }
}
