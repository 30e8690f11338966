// Stand-in for the Unity engine: PlayerPrefs, in memory; Save writes them to a file under Application.persistentDataPath.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> s_Values;
        static string s_LoadedFrom;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        // Read from the saved file at first use (again after EngineHost.Reset or a new persistentDataPath).
        static Dictionary<string, object> Values
        {
            get
            {
                string path = FilePath;
                if (s_Values == null || s_LoadedFrom != path) Load(path);
                return s_Values;
            }
        }

        internal static void Reload() { s_Values = null; }

        static void Load(string path)
        {
            s_Values = new Dictionary<string, object>();
            s_LoadedFrom = path;
            if (!File.Exists(path)) return;
            var saved = JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(path));
            foreach (var pair in saved)
            {
                string type = pair.Value[0], text = pair.Value[1];
                if (type == "int") s_Values[pair.Key] = int.Parse(text, CultureInfo.InvariantCulture);
                else if (type == "float") s_Values[pair.Key] = float.Parse(text, CultureInfo.InvariantCulture);
                else s_Values[pair.Key] = text;
            }
        }

        public static void Save()
        {
            var saved = new Dictionary<string, string[]>();
            foreach (var pair in Values)
            {
                object v = pair.Value;
                string type = v is int ? "int" : v is float ? "float" : "string";
                string text = v is float ? ((float)v).ToString("R", CultureInfo.InvariantCulture) : System.Convert.ToString(v, CultureInfo.InvariantCulture);
                saved[pair.Key] = new[] { type, text };
            }
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(saved));
        }

        public static void SetInt(string key, int value) { Values[key] = value; }
        public static void SetFloat(string key, float value) { Values[key] = value; }
        public static void SetString(string key, string value) { Values[key] = value ?? ""; }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static string GetString(string key) { return GetString(key, ""); }

        // A key holding another type reads as the default, as in the engine.
        public static int GetInt(string key, int defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
        }

        public static string GetString(string key, string defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
        }
    }
}
