// Stand-in for Unity's engine (UnityEngine): PlayerPrefs, kept in PlayerPrefs.json under Application.persistentDataPath.
// Loaded on first use; written at each change (and Save); dropped on EngineHost.Reset so the next use reads the
// (possibly new) data directory again.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        // key -> [type ("i", "f" or "s"), value]
        static Dictionary<string, string[]> prefs;
        static string file;

        static PlayerPrefs()
        {
            EngineHost.Resetting += () => { prefs = null; file = null; };
        }

        static Dictionary<string, string[]> Prefs
        {
            get
            {
                if (prefs == null)
                {
                    file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
                    prefs = File.Exists(file)
                        ? JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(file))
                        : new Dictionary<string, string[]>();
                }
                return prefs;
            }
        }

        static void Set(string key, string type, string value)
        {
            Prefs[key] = new[] { type, value };
            // Every change rewrites the whole file at once, whereas Unity keeps changes in memory
            // until Save is called or the application quits.
            Save();
        }

        static string Get(string key, string type)
        {
            string[] v;
            return Prefs.TryGetValue(key, out v) && v[0] == type ? v[1] : null;
        }

        public static void SetInt(string key, int value) { Set(key, "i", value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetFloat(string key, float value) { Set(key, "f", value.ToString("R", CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Set(key, "s", value ?? ""); }

        public static int GetInt(string key, int defaultValue = 0)
        {
            string v = Get(key, "i");
            return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture);
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            string v = Get(key, "f");
            return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture);
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Get(key, "s") ?? defaultValue;
        }

        public static bool HasKey(string key) { return Prefs.ContainsKey(key); }

        public static void DeleteKey(string key)
        {
            if (Prefs.Remove(key)) Save();
        }

        public static void DeleteAll()
        {
            Prefs.Clear();
            Save();
        }

        public static void Save()
        {
            var p = Prefs;
            File.WriteAllText(file, JsonSerializer.Serialize(p));
        }
    }
}
