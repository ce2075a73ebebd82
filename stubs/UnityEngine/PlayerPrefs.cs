// Stand-in for Unity's UnityEngine: PlayerPrefs, kept in memory and, when the host gives a path, in a file of
// key=value lines written at every change (so a second launch remembers).
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> s_ints = new Dictionary<string, int>();
        static string s_path;

        /// <summary>Stand-in's own: path null keeps the values in memory only; otherwise reads the file if it exists.</summary>
        public static void Load(string path)
        {
            s_path = path;
            s_ints.Clear();
            if (path == null || !File.Exists(path)) return;
            foreach (var line in File.ReadAllLines(path))
            {
                int eq = line.LastIndexOf('=');
                if (eq > 0 && int.TryParse(line.Substring(eq + 1), out var v)) s_ints[line.Substring(0, eq)] = v;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) => s_ints.TryGetValue(key, out var v) ? v : defaultValue;

        public static void SetInt(string key, int value)
        {
            s_ints[key] = value;
            Save();
        }

        public static void DeleteAll()
        {
            s_ints.Clear();
            Save();
        }

        public static void Save()
        {
            if (s_path != null) File.WriteAllLines(s_path, s_ints.Select(p => p.Key + "=" + p.Value));
        }
    }
}
