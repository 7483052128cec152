// Stand-in for Unity's engine (UnityEngine): PlayerPrefs, kept in a "key=value" text file ($PLAYERPREFS_PATH).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;

        static string FilePath
        {
            get
            {
                string p = Environment.GetEnvironmentVariable("PLAYERPREFS_PATH");
                if (string.IsNullOrEmpty(p))
                    p = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local/share/warsong-stand-in/playerprefs.txt");
                return p;
            }
        }

        internal static void Reload() { values = null; }

        static Dictionary<string, string> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, string>();
                if (File.Exists(FilePath))
                    foreach (var line in File.ReadAllLines(FilePath))
                    {
                        int i = line.IndexOf('=');
                        if (i > 0) values[line.Substring(0, i)] = line.Substring(i + 1);
                    }
                return values;
            }
        }

        public static void Save()
        {
            string p = FilePath, dir = Path.GetDirectoryName(Path.GetFullPath(p));
            Directory.CreateDirectory(dir);
            var lines = new List<string>();
            foreach (var kv in Values) lines.Add(kv.Key + "=" + kv.Value);
            File.WriteAllLines(p, lines);
        }

        /// <summary>
        /// Every SetInt, like DeleteAll, rewrites the whole file at once, unlike Unity, which keeps
        /// changes in memory until Save is called or the application quits.
        /// </summary>
        public static void SetInt(string key, int value) { Values[key] = value.ToString(); Save(); }
        public static int GetInt(string key, int defaultValue = 0) { return Values.TryGetValue(key, out var s) && int.TryParse(s, out int v) ? v : defaultValue; }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteAll() { Values.Clear(); Save(); }
    }
}
