// Stands in for UnityEngine.PlayerPrefs: kept in a JSON file (PLAYERPREFS_PATH, default playerprefs.json).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        static Store store;

        static PlayerPrefs() => Load();

        static string path => Environment.GetEnvironmentVariable("PLAYERPREFS_PATH") is string p && p != "" ? p : "playerprefs.json";

        internal static void Load()
        {
            try { store = File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path)) : new Store(); }
            catch (Exception e) { Debug.LogWarning("PlayerPrefs: cannot read " + path + ": " + e.Message); store = new Store(); }
        }

        public static void Save() => File.WriteAllText(path, JsonSerializer.Serialize(store, new JsonSerializerOptions { WriteIndented = true }));

        public static int GetInt(string key, int defaultValue = 0) => store.ints.TryGetValue(key, out var v) ? v : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => store.floats.TryGetValue(key, out var v) ? v : defaultValue;
        public static string GetString(string key, string defaultValue = "") => store.strings.TryGetValue(key, out var v) ? v : defaultValue;

        /// <summary>
        /// Each setter, DeleteKey and DeleteAll write the file at once, whereas Unity keeps changes
        /// in memory until Save is called or the application quits.
        /// </summary>
        public static void SetInt(string key, int value) { Remove(key); store.ints[key] = value; Save(); }
        public static void SetFloat(string key, float value) { Remove(key); store.floats[key] = value; Save(); }
        public static void SetString(string key, string value) { Remove(key); store.strings[key] = value; Save(); }

        public static bool HasKey(string key) => store.ints.ContainsKey(key) || store.floats.ContainsKey(key) || store.strings.ContainsKey(key);
        public static void DeleteKey(string key) { Remove(key); Save(); }
        public static void DeleteAll() { store = new Store(); Save(); }

        static void Remove(string key)
        {
            store.ints.Remove(key); store.floats.Remove(key); store.strings.Remove(key);
        }
    }
}
