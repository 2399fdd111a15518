// Engine stand-in (not Unity): PlayerPrefs key/value store; Save() writes a JSON file that the next run reads.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> s_values;

        /// <summary>The file: $ALBEVEX_PREFS, or playerprefs.json in the current directory.</summary>
        static string FilePath
        {
            get
            {
                string p = Environment.GetEnvironmentVariable("ALBEVEX_PREFS");
                return string.IsNullOrEmpty(p) ? Path.Combine(Directory.GetCurrentDirectory(), "playerprefs.json") : p;
            }
        }

        static Dictionary<string, object> Values
        {
            get
            {
                if (s_values == null)
                {
                    s_values = new Dictionary<string, object>();
                    // Unity reads preferences from the platform's own store; here the JSON file is
                    // read once, on first use, and a file that fails to parse only logs a warning
                    // and keeps whatever keys were read before the failure.
                    try { if (File.Exists(FilePath)) Read(File.ReadAllText(FilePath)); }
                    catch (Exception e) { Debug.LogWarning("PlayerPrefs: cannot read " + FilePath + ": " + e.Message); }
                }
                return s_values;
            }
        }

        // File format: {"int":{"k":1}, "float":{"k":1.5}, "string":{"k":"v"}}
        static void Read(string json)
        {
            using (JsonDocument doc = JsonDocument.Parse(json))
            {
                JsonElement e;
                if (doc.RootElement.TryGetProperty("int", out e)) foreach (JsonProperty p in e.EnumerateObject()) s_values[p.Name] = p.Value.GetInt32();
                if (doc.RootElement.TryGetProperty("float", out e)) foreach (JsonProperty p in e.EnumerateObject()) s_values[p.Name] = p.Value.GetSingle();
                if (doc.RootElement.TryGetProperty("string", out e)) foreach (JsonProperty p in e.EnumerateObject()) s_values[p.Name] = p.Value.GetString();
            }
        }

        public static void SetInt(string key, int value) { Values[key] = value; }
        public static void SetFloat(string key, float value) { Values[key] = value; }
        public static void SetString(string key, string value) { Values[key] = value ?? ""; }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { object v; return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { object v; return Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { object v; return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { Values.Remove(key); }
        public static void DeleteAll() { Values.Clear(); }

        public static void Save()
        {
            var ints = new SortedDictionary<string, int>(StringComparer.Ordinal);
            var floats = new SortedDictionary<string, float>(StringComparer.Ordinal);
            var strings = new SortedDictionary<string, string>(StringComparer.Ordinal);
            foreach (var kv in Values)
            {
                if (kv.Value is int) ints[kv.Key] = (int)kv.Value;
                else if (kv.Value is float) floats[kv.Key] = (float)kv.Value;
                else strings[kv.Key] = (string)kv.Value;
            }
            var all = new Dictionary<string, object> { { "int", ints }, { "float", floats }, { "string", strings } };
            try { File.WriteAllText(FilePath, JsonSerializer.Serialize(all, new JsonSerializerOptions { WriteIndented = true })); }
            catch (Exception e) { Debug.LogWarning("PlayerPrefs: cannot write " + FilePath + ": " + e.Message); }
        }

        /// <summary>Host.Reset: empty store, the file is not read again.</summary>
        internal static void ResetMemory() { s_values = new Dictionary<string, object>(); }
    }
}
