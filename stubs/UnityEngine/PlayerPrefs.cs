// Stands in for the Unity engine: PlayerPrefs, kept between runs in a file in the working directory.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Loaded once, when the class is first used; after that only Save writes the file, while Unity
    /// also writes preferences to disk by itself when the application quits.
    /// </summary>
    public static class PlayerPrefs
    {
        const string file = "PlayerPrefs.txt";
        static Dictionary<string, object> values = Load();

        public static int GetInt(string key, int defaultValue) => values.TryGetValue(key, out object value) && value is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue) => values.TryGetValue(key, out object value) && value is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue) => values.TryGetValue(key, out object value) && value is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static void SetString(string key, string value) => values[key] = value;
        public static void DeleteKey(string key) => values.Remove(key);
        public static void DeleteAll() => values.Clear();

        // One line a key: its type, the key and the value, split by tabs.
        public static void Save() => File.WriteAllLines(file, values.Select(pair =>
            pair.Value.GetType().Name + "\t" + pair.Key + "\t" + string.Format(CultureInfo.InvariantCulture, "{0}", pair.Value)));

        static Dictionary<string, object> Load()
        {
            var loaded = new Dictionary<string, object>();
            if (File.Exists(file))
                foreach (string[] parts in File.ReadAllLines(file).Select(line => line.Split('\t', 3)))
                    loaded[parts[1]] = parts[0] == "Int32" ? int.Parse(parts[2], CultureInfo.InvariantCulture)
                        : parts[0] == "Single" ? float.Parse(parts[2], CultureInfo.InvariantCulture) : (object)parts[2];
            return loaded;
        }
    }
}
