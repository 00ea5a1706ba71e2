// Stand-in for Unity's UnityEngine.PlayerPrefs: int, float and string values in memory; Load(path) reads a
// file of "kind<TAB>key<TAB>value" lines (kind i, f or s) and remembers the path, Save writes it back.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static string file;

        public static void Load(string path)
        {
            file = path;
            if (!File.Exists(path)) return;
            foreach (string line in File.ReadAllLines(path))
            {
                string[] parts = line.Split(new[] { '\t' }, 3);
                if (parts.Length < 3) continue;
                if (parts[0] == "i") values[parts[1]] = int.Parse(parts[2], CultureInfo.InvariantCulture);
                else if (parts[0] == "f") values[parts[1]] = float.Parse(parts[2], CultureInfo.InvariantCulture);
                else if (parts[0] == "s") values[parts[1]] = parts[2];
            }
        }

        public static void Save()
        {
            // Save writes nothing unless Load has given a path; Unity keeps prefs on disk by
            // itself, needs no path, and also saves them when the application quits.
            if (file == null) return;
            StringBuilder sb = new StringBuilder();
            List<string> keys = new List<string>(values.Keys);
            keys.Sort(System.StringComparer.Ordinal);
            foreach (string key in keys)
            {
                object v = values[key];
                if (v is int) sb.Append("i\t").Append(key).Append('\t').Append(((int)v).ToString(CultureInfo.InvariantCulture));
                else if (v is float) sb.Append("f\t").Append(key).Append('\t').Append(((float)v).ToString("R", CultureInfo.InvariantCulture));
                else sb.Append("s\t").Append(key).Append('\t').Append((string)v);
                sb.Append('\n');
            }
            File.WriteAllText(file, sb.ToString());
        }

        public static void DeleteAll() { values.Clear(); }
        public static void DeleteKey(string key) { values.Remove(key); }
        public static bool HasKey(string key) { return values.ContainsKey(key); }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            object v;
            return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
        }
        public static void SetInt(string key, int value) { values[key] = value; }

        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue)
        {
            object v;
            return values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
        }
        public static void SetFloat(string key, float value) { values[key] = value; }

        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue)
        {
            object v;
            return values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
        }
        public static void SetString(string key, string value) { values[key] = value; }
    }
}
