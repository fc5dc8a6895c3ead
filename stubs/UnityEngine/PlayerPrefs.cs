// Stand-in for Unity's PlayerPrefs: values by key in memory; Save writes them to the file named by
// PlayerPrefs.file, and setting file reads that file back. With no file set, Save keeps them in memory.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values = new Dictionary<string, string>();
        static string path;

        public static string file
        {
            get { return path; }
            set
            {
                path = value;
                values = path != null && File.Exists(path)
                    ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path))
                    : new Dictionary<string, string>();
            }
        }

        public static void SetInt(string key, int value) { values[key] = value.ToString(); }
        public static int GetInt(string key) { return HasKey(key) ? int.Parse(values[key]) : 0; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static string GetString(string key) { return HasKey(key) ? values[key] : string.Empty; }
        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteKey(string key) { values.Remove(key); }

        public static void Save()
        {
            if (path != null)
                File.WriteAllText(path, JsonSerializer.Serialize(values));
        }
    }
}
