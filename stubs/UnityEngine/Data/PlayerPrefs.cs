// Stand-in for UnityEngine.PlayerPrefs (headless): typed keys kept in playerprefs.json under Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity, which keeps changes in memory until Save or quit, every Set, DeleteKey and
    /// DeleteAll here rewrites the whole file at once. With an empty persistentDataPath, values
    /// live only in memory and are never stored.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> prefs;

        static string FilePath => string.IsNullOrEmpty(Application.persistentDataPath) ? null : Path.Combine(Application.persistentDataPath, "playerprefs.json");

        /// <summary>Drops the in-memory copy; the next call reads the file again.</summary>
        internal static void Reload() => prefs = null;

        static Dictionary<string, object> Prefs
        {
            get
            {
                if (prefs != null) return prefs;
                prefs = new Dictionary<string, object>();
                string path = FilePath;
                if (path == null || !File.Exists(path)) return prefs;
                using var doc = JsonDocument.Parse(File.ReadAllText(path));
                foreach (var group in doc.RootElement.EnumerateObject())
                    foreach (var p in group.Value.EnumerateObject())
                        prefs[p.Name] = group.Name == "int" ? p.Value.GetInt32() : group.Name == "float" ? p.Value.GetSingle() : (object)p.Value.GetString();
                return prefs;
            }
        }

        static void Set(string key, object value)
        {
            Prefs[key] = value;
            Save();
        }

        static T Get<T>(string key, T fallback) => Prefs.TryGetValue(key, out var v) && v is T t ? t : fallback;

        public static int GetInt(string key) => Get(key, 0);
        public static float GetFloat(string key) => Get(key, 0f);
        public static string GetString(string key) => Get(key, "");
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value ?? "");
        public static bool HasKey(string key) => Prefs.ContainsKey(key);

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
            string path = FilePath;
            if (path == null) return;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using var stream = File.Create(path);
            using var w = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = true });
            w.WriteStartObject();
            foreach (var group in new[] { "int", "float", "string" })
            {
                w.WriteStartObject(group);
                foreach (var p in Prefs)
                {
                    if (p.Value is int i && group == "int") w.WriteNumber(p.Key, i);
                    else if (p.Value is float f && group == "float") w.WriteNumber(p.Key, f);
                    else if (p.Value is string s && group == "string") w.WriteString(p.Key, s);
                }
                w.WriteEndObject();
            }
            w.WriteEndObject();
        }
    }
}
