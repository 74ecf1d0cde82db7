// Engine stand-in: UnityEngine.PlayerPrefs, kept in <EngineHost.PersistentDataPath>/PlayerPrefs.json.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Keeps preferences in one JSON file, read on first access into three maps, one per value
    /// type. DeleteKey rewrites the file at once when it removed anything. Unity writes its
    /// preferences only on Save or when the application quits.
    /// </summary>
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> ints { get; set; }
            public Dictionary<string, float> floats { get; set; }
            public Dictionary<string, string> strings { get; set; }
        }

        static Store store_;

        static string FilePath { get { return Path.Combine(EngineHost.PersistentDataPath, "PlayerPrefs.json"); } }

        internal static void Reset() { store_ = null; }

        static Store S
        {
            get
            {
                if (store_ != null) return store_;
                if (File.Exists(FilePath)) store_ = JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath));
                if (store_ == null) store_ = new Store();
                if (store_.ints == null) store_.ints = new Dictionary<string, int>();
                if (store_.floats == null) store_.floats = new Dictionary<string, float>();
                if (store_.strings == null) store_.strings = new Dictionary<string, string>();
                return store_;
            }
        }

        // every change is written at once, so the file holds them even if the process is killed
        public static void SetInt(string key, int value) { Drop(key); S.ints[key] = value; Save(); }
        public static void SetFloat(string key, float value) { Drop(key); S.floats[key] = value; Save(); }
        public static void SetString(string key, string value) { Drop(key); S.strings[key] = value; Save(); }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { int v; return S.ints.TryGetValue(key, out v) ? v : defaultValue; }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { float v; return S.floats.TryGetValue(key, out v) ? v : defaultValue; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { string v; return S.strings.TryGetValue(key, out v) ? v : defaultValue; }

        public static bool HasKey(string key) { return S.ints.ContainsKey(key) || S.floats.ContainsKey(key) || S.strings.ContainsKey(key); }

        public static void DeleteKey(string key)
        {
            if (S.strings.Remove(key) | S.ints.Remove(key) | S.floats.Remove(key)) Save();
        }

        static void Drop(string key)
        {
            S.ints.Remove(key);
            S.floats.Remove(key);
            S.strings.Remove(key);
        }

        public static void Save()
        {
            Directory.CreateDirectory(EngineHost.PersistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(S, new JsonSerializerOptions { WriteIndented = true }));
        }
    }
}
