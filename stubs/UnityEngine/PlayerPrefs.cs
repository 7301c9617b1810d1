// Stand-in for the Unity engine: PlayerPrefs, kept as a JSON file in the data folder.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Keyed preferences of three kinds (int, float, string), as Unity keeps them: a key read as
    /// another kind gives the default. Written to PlayerPrefs.json at the end of a frame, as
    /// {"key": {"int": 1}}.
    /// </summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> s_Values;
        private static string s_LoadedFrom;
        private static bool s_Dirty;

        private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        private static Dictionary<string, object> Values
        {
            get
            {
                // The prefs are reloaded from the JSON file whenever
                // Application.persistentDataPath changes, while Unity keeps them per company and
                // product name instead.
                if (s_Values == null || s_LoadedFrom != FilePath)
                {
                    s_LoadedFrom = FilePath;
                    s_Values = new Dictionary<string, object>();
                    if (File.Exists(FilePath))
                    {
                        var saved = JsonSerializer.Deserialize<Dictionary<string, Dictionary<string, JsonElement>>>(File.ReadAllText(FilePath));
                        foreach (var pair in saved)
                        {
                            var typed = pair.Value.First();
                            s_Values[pair.Key] = typed.Key == "int" ? typed.Value.GetInt32() : typed.Key == "float" ? typed.Value.GetSingle() : (object)typed.Value.GetString();
                        }
                    }
                }
                return s_Values;
            }
        }

        private static void Set(string key, object value)
        {
            Values[key] = value;
            s_Dirty = true;
        }

        private static T Get<T>(string key, T defaultValue)
        {
            return Values.TryGetValue(key, out object value) && value is T ? (T)value : defaultValue;
        }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }
        public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
        public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static void DeleteKey(string key)
        {
            s_Dirty |= Values.Remove(key);
        }

        public static void DeleteAll()
        {
            Values.Clear();
            s_Dirty = true;
        }

        /// <summary>
        /// Writes only after a change. Unity writes on quit or on a public PlayerPrefs.Save, which
        /// this stub does not offer.
        /// </summary>
        internal static void Flush()
        {
            if (!s_Dirty) return;
            s_Dirty = false;
            Directory.CreateDirectory(Application.persistentDataPath);
            var saved = Values.ToDictionary(p => p.Key, p => new Dictionary<string, object> { { p.Value is int ? "int" : p.Value is float ? "float" : "string", p.Value } });
            File.WriteAllText(FilePath, JsonSerializer.Serialize(saved));
        }
    }
}
