// Stand-in for Unity's PlayerPrefs: typed key/value pairs kept in a JSON file (env GAME_PREFS, default ~/.game-prefs.json), written on every change.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        // key -> value (int, float or string); the file maps key -> ["int"|"float"|"string", value].
        static Dictionary<string, object> values;
        static string path;
        static readonly object gate = new object();

        /// <summary>Forgets what is in memory and reads the file again (GAME_PREFS is read anew too).</summary>
        public static void Reload() { lock (gate) { values = null; Load(); } }

        public static int GetInt(string key, int defaultValue = 0) => Get(key) is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Get(key) is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Get(key) is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value ?? "");
        /// <summary>
        /// Removing a key rewrites the file at once, unlike Unity, which only changes memory until
        /// PlayerPrefs.Save or quitting.
        /// </summary>
        public static void DeleteKey(string key) { lock (gate) { Load(); if (key != null && values.Remove(key)) Write(); } }

        static object Get(string key)
        {
            lock (gate) { Load(); return key != null && values.TryGetValue(key, out var v) ? v : null; }
        }

        static void Set(string key, object value)
        {
            if (key == null) throw new ArgumentNullException(nameof(key));
            // Every set rewrites the whole file through a temporary file, unlike Unity, which
            // keeps changes in memory and writes them on PlayerPrefs.Save or when the application
            // quits.
            lock (gate) { Load(); values[key] = value; Write(); }
        }

        static void Load()
        {
            if (values != null) return;
            values = new Dictionary<string, object>();
            string env = Environment.GetEnvironmentVariable("GAME_PREFS");
            path = !string.IsNullOrEmpty(env) ? env
                : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".game-prefs.json");
            if (!File.Exists(path)) return;
            try
            {
                using var doc = JsonDocument.Parse(File.ReadAllText(path));
                foreach (var p in doc.RootElement.EnumerateObject())
                {
                    if (p.Value.ValueKind != JsonValueKind.Array || p.Value.GetArrayLength() != 2) continue;
                    string type = p.Value[0].GetString(), v = p.Value[1].GetString();
                    if (type == "int") values[p.Name] = int.Parse(v, System.Globalization.CultureInfo.InvariantCulture);
                    else if (type == "float") values[p.Name] = float.Parse(v, System.Globalization.CultureInfo.InvariantCulture);
                    else if (type == "string") values[p.Name] = v;
                }
            }
            catch (Exception e) when (e is JsonException || e is FormatException || e is InvalidOperationException || e is IOException)
            {
                Console.Error.WriteLine("PlayerPrefs: unreadable file " + path + " (" + e.Message + "); starting empty.");
            }
        }

        static void Write()
        {
            // One key a line: "key": ["int"|"float"|"string", "value"]
            var opts = new JsonSerializerOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
            var sb = new System.Text.StringBuilder("{");
            bool first = true;
            foreach (var kv in values)
            {
                string type = kv.Value is int ? "int" : kv.Value is float ? "float" : "string";
                string v = kv.Value is float f ? f.ToString("R", System.Globalization.CultureInfo.InvariantCulture)
                    : Convert.ToString(kv.Value, System.Globalization.CultureInfo.InvariantCulture);
                sb.Append(first ? "\n  " : ",\n  ").Append(JsonSerializer.Serialize(kv.Key, opts)).Append(": [\"").Append(type)
                  .Append("\", ").Append(JsonSerializer.Serialize(v, opts)).Append(']');
                first = false;
            }
            sb.Append("\n}\n");
            string dir = Path.GetDirectoryName(Path.GetFullPath(path));
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            string tmp = path + ".tmp";
            File.WriteAllText(tmp, sb.ToString());
            File.Move(tmp, path, true);
        }
    }
}
