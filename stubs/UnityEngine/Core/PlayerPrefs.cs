// Stand-in for Unity's UnityEngine.PlayerPrefs (engine not available here): an int/string store kept in
// memory, written through to Host.PrefsFile when one is set. File format: one "type<TAB>key<TAB>value" line per
// key, type i/s, key and value URI-escaped.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Keeps each preference as a boxed int or string in one dictionary, so reading a key with the
    /// other type's getter returns the default. Every Set, DeleteKey and DeleteAll rewrites the
    /// whole file at once, unlike Unity, which writes to disk only on Save or quit.
    /// </summary>
    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, object> data = new Dictionary<string, object>();
        internal static string file;

        public static int GetInt(string key, int defaultValue = 0)
        {
            return data.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return data.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }

        public static bool HasKey(string key)
        {
            return data.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            data.Remove(key);
            Save();
        }

        public static void DeleteAll()
        {
            data.Clear();
            Save();
        }

        public static void Save()
        {
            if (file != null)
            {
                File.WriteAllLines(file, data.Select(p => Code(p.Value) + "\t" + Uri.EscapeDataString(p.Key) + "\t"
                    + Uri.EscapeDataString(Convert.ToString(p.Value, CultureInfo.InvariantCulture))));
            }
        }

        static void Set(string key, object value)
        {
            data[key] = value;
            Save();
        }

        static string Code(object v)
        {
            return v is int ? "i" : "s";
        }

        /// <summary>Host.PrefsFile: null keeps the store in memory; a path replaces the store with that file's content.</summary>
        internal static void Open(string path)
        {
            file = path;
            if (path == null)
            {
                return;
            }
            data.Clear();
            if (!File.Exists(path))
            {
                return;
            }
            foreach (string line in File.ReadAllLines(path))
            {
                string[] p = line.Split('\t');
                if (p.Length != 3)
                {
                    continue;
                }
                string key = Uri.UnescapeDataString(p[1]), value = Uri.UnescapeDataString(p[2]);
                data[key] = p[0] == "i" ? int.Parse(value, CultureInfo.InvariantCulture) : (object)value;
            }
        }
    }
}
