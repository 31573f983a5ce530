// Part of the stand-in for the Unity engine: PlayerPrefs, typed per key (int, float, string) as Unity keeps them,
// in a JSON file under Application.persistentDataPath, loaded on first use and written by Save and on quit.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        const string FileName = "playerprefs.json";
        static Dictionary<string, string[]> prefs;   // key -> [type ("int", "float", "string"), value]
        static string loadedFrom;

        static Dictionary<string, string[]> Prefs
        {
            get
            {
                // A change of Engine.PersistentDataPath drops unsaved changes and loads the file
                // at the new path. Unity's stored preferences do not depend on that path. A file
                // that fails to parse as JSON starts the preferences empty.
                if (prefs == null || loadedFrom != Engine.PersistentDataPath)
                {
                    loadedFrom = Engine.PersistentDataPath;
                    string path = Path.Combine(loadedFrom, FileName);
                    try { prefs = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(path)) : null; }
                    catch (JsonException) { prefs = null; }
                    if (prefs == null) prefs = new Dictionary<string, string[]>();
                }
                return prefs;
            }
        }

        static void Set(string key, string type, string value) { Prefs[key] = new[] { type, value ?? "" }; }
        static string Get(string key, string type)
        {
            return Prefs.TryGetValue(key, out var e) && e.Length == 2 && e[0] == type ? e[1] : null;
        }

        public static void SetInt(string key, int value) { Set(key, "int", value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetFloat(string key, float value) { Set(key, "float", value.ToString("R", CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Set(key, "string", value); }

        // A missing key, or one holding another type, gives the default.
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            var v = Get(key, "int");
            return v != null && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i) ? i : defaultValue;
        }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue)
        {
            var v = Get(key, "float");
            return v != null && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : defaultValue;
        }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return Get(key, "string") ?? defaultValue; }

        public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
        public static void DeleteKey(string key) { Prefs.Remove(key); }
        public static void DeleteAll() { Prefs.Clear(); }

        public static void Save()
        {
            var data = Prefs;
            Directory.CreateDirectory(loadedFrom);
            File.WriteAllText(Path.Combine(loadedFrom, FileName), JsonSerializer.Serialize(data));
        }
    }
}
