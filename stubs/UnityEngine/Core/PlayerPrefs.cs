// Stand-in of UnityEngine.PlayerPrefs: key/value store kept in PlayerPrefs.json under Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> ints = new Dictionary<string, int>();
            public Dictionary<string, float> floats = new Dictionary<string, float>();
            public Dictionary<string, string> strings = new Dictionary<string, string>();
        }

        static Store s_Store;
        static string s_File;

        static Store Data
        {
            get
            {
                // Prefs live in a JSON file under persistentDataPath in this stub. Unity keeps
                // them in a platform store, such as the registry on Windows or a plist on macOS.
                string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
                if (s_Store == null || s_File != file)
                {
                    s_File = file;
                    s_Store = File.Exists(file) ? JsonConvert.DeserializeObject<Store>(File.ReadAllText(file)) ?? new Store() : new Store();
                }
                return s_Store;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) { return Data.ints.TryGetValue(key, out int v) ? v : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0f) { return Data.floats.TryGetValue(key, out float v) ? v : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return Data.strings.TryGetValue(key, out string v) ? v : defaultValue; }

        public static void SetInt(string key, int value) { DeleteKey(key); Data.ints[key] = value; }
        public static void SetFloat(string key, float value) { DeleteKey(key); Data.floats[key] = value; }
        public static void SetString(string key, string value) { DeleteKey(key); Data.strings[key] = value ?? ""; }

        public static bool HasKey(string key) { Store d = Data; return d.ints.ContainsKey(key) || d.floats.ContainsKey(key) || d.strings.ContainsKey(key); }

        public static void DeleteKey(string key)
        {
            Store d = Data;
            d.ints.Remove(key);
            d.floats.Remove(key);
            d.strings.Remove(key);
        }

        public static void Save()
        {
            Store d = Data;
            File.WriteAllText(s_File, JsonConvert.SerializeObject(d, Formatting.Indented));
        }
    }
}
