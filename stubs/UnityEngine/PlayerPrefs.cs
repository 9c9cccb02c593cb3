// Stand-in for the Unity engine (UnityEngine): written from the game's calls; not Unity's code.
// PlayerPrefs kept in <Application.persistentDataPath>/playerprefs.json: loaded on first use, written by Save
// (and when the application quits). Each key keeps its type as in Unity.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public class PlayerPrefsException : Exception
    {
        public PlayerPrefsException(string error) : base(error) { }
    }

    public static class PlayerPrefs
    {
        static readonly object gate = new object();
        static Dictionary<string, object> data;

        internal static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.json");

        static Dictionary<string, object> Data
        {
            get
            {
                if (data != null) return data;
                var d = new Dictionary<string, object>();
                try
                {
                    if (File.Exists(FilePath))
                        using (var doc = JsonDocument.Parse(File.ReadAllText(FilePath)))
                            foreach (var p in doc.RootElement.EnumerateObject())
                            {
                                if (p.Value.ValueKind != JsonValueKind.Object) continue;
                                if (p.Value.TryGetProperty("int", out var i)) d[p.Name] = i.GetInt32();
                                else if (p.Value.TryGetProperty("float", out var f)) d[p.Name] = (float)f.GetDouble();
                                else if (p.Value.TryGetProperty("string", out var s)) d[p.Name] = s.GetString();
                            }
                }
                catch (Exception e) when (e is IOException || e is JsonException || e is UnauthorizedAccessException)
                {
                    Debug.LogWarning("PlayerPrefs: could not read " + FilePath + ": " + e.Message);
                }
                return data = d;
            }
        }

        internal static void ResetCache() { lock (gate) data = null; }

        /// <summary>
        /// Each call here takes the lock, so any thread may use these; Unity allows PlayerPrefs
        /// calls only on the main thread.
        /// </summary>
        public static void SetInt(string key, int value) { lock (gate) Data[key] = value; }
        public static int GetInt(string key, int defaultValue) { lock (gate) return Data.TryGetValue(key, out var v) && v is int i ? i : defaultValue; }
        public static int GetInt(string key) => GetInt(key, 0);
        public static void SetFloat(string key, float value) { lock (gate) Data[key] = value; }
        public static float GetFloat(string key, float defaultValue) { lock (gate) return Data.TryGetValue(key, out var v) && v is float f ? f : defaultValue; }
        public static float GetFloat(string key) => GetFloat(key, 0f);
        public static void SetString(string key, string value) { lock (gate) Data[key] = value ?? ""; }
        public static string GetString(string key, string defaultValue) { lock (gate) return Data.TryGetValue(key, out var v) && v is string s ? s : defaultValue; }
        public static string GetString(string key) => GetString(key, "");
        public static bool HasKey(string key) { lock (gate) return Data.ContainsKey(key); }
        public static void DeleteKey(string key) { lock (gate) Data.Remove(key); }

        public static void Save()
        {
            lock (gate)
            {
                if (data == null) return;
                try
                {
                    using (var ms = new MemoryStream())
                    {
                        using (var w = new Utf8JsonWriter(ms, new JsonWriterOptions { Indented = true }))
                        {
                            w.WriteStartObject();
                            foreach (var p in data)
                            {
                                w.WriteStartObject(p.Key);
                                if (p.Value is int i) w.WriteNumber("int", i);
                                else if (p.Value is float f) w.WriteNumber("float", f);
                                else w.WriteString("string", (string)p.Value);
                                w.WriteEndObject();
                            }
                            w.WriteEndObject();
                        }
                        var tmp = FilePath + ".tmp";
                        File.WriteAllBytes(tmp, ms.ToArray());
                        File.Move(tmp, FilePath, true);
                    }
                }
                catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
                {
                    Debug.LogWarning("PlayerPrefs: could not write " + FilePath + ": " + e.Message);
                }
            }
        }
    }
}
