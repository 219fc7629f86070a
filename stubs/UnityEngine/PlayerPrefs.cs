// Stand-in for the Unity engine (UnityEngine): PlayerPrefs, kept in memory and saved as JSON under
// Engine.persistentDataPath ({"key": {"t": "s"|"i"|"f", "v": value}}). Not Unity's code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, (char type, object value)> s_values;

        static string FilePath => Path.Combine(Engine.persistentDataPath, "PlayerPrefs.json");

        internal static void ResetCache() => s_values = null;

        static Dictionary<string, (char type, object value)> Values
        {
            get
            {
                if (s_values != null) return s_values;
                s_values = new Dictionary<string, (char, object)>();
                try
                {
                    if (File.Exists(FilePath))
                    {
                        using var doc = JsonDocument.Parse(File.ReadAllText(FilePath));
                        foreach (var p in doc.RootElement.EnumerateObject())
                        {
                            string t = p.Value.GetProperty("t").GetString();
                            var v = p.Value.GetProperty("v");
                            if (t == "s") s_values[p.Name] = ('s', v.GetString());
                            else if (t == "i") s_values[p.Name] = ('i', v.GetInt32());
                            else if (t == "f") s_values[p.Name] = ('f', v.GetSingle());
                        }
                    }
                }
                catch (Exception) { s_values.Clear(); }
                return s_values;
            }
        }

        static T Get<T>(string key, char type, T defaultValue)
            => Values.TryGetValue(key, out var e) && e.type == type ? (T)e.value : defaultValue;

        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => Get(key, 's', defaultValue);
        public static void SetString(string key, string value) => Values[key] = ('s', value ?? "");
        /// <summary>
        /// Only integers have a getter here and nothing sets one, so "i" and "f" entries come only
        /// from the file and "f" ones can't be read back; Unity's PlayerPrefs also has SetInt,
        /// GetFloat and SetFloat.
        /// </summary>
        public static int GetInt(string key, int defaultValue) => Get(key, 'i', defaultValue);
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteKey(string key) => Values.Remove(key);

        /// <summary>
        /// The file is written only when Save runs; Unity also writes its preferences on its own
        /// when the application quits.
        /// </summary>
        public static void Save()
        {
            Directory.CreateDirectory(Engine.persistentDataPath);
            using var stream = new MemoryStream();
            using (var w = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = true }))
            {
                w.WriteStartObject();
                foreach (var pair in Values)
                {
                    w.WriteStartObject(pair.Key);
                    w.WriteString("t", pair.Value.type.ToString());
                    switch (pair.Value.value)
                    {
                        case string s: w.WriteString("v", s); break;
                        case int i: w.WriteNumber("v", i); break;
                        case float f: w.WriteNumber("v", f); break;
                    }
                    w.WriteEndObject();
                }
                w.WriteEndObject();
            }
            File.WriteAllBytes(FilePath, stream.ToArray());
        }
    }
}
