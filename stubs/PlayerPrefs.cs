// Stand-in for Unity's PlayerPrefs: integer values kept in a plain text file, one "key=value" a
// line, so progress lasts from one run to the next as it does on a phone. The environment variable
// PLAYERPREFS_FILE names the file; the default is PlayerPrefs.txt in the working folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        internal static Dictionary<string, int> values;

        public static string path
        {
            get { return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "PlayerPrefs.txt"; }
        }

        // Loaded at first use.
        static Dictionary<string, int> Values
        {
            get
            {
                if (values == null)
                {
                    values = File.Exists(path)
                        ? File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
                        : new Dictionary<string, int>();
                }
                return values;
            }
        }

        public static int GetInt(string key)
        {
            return Values.TryGetValue(key, out int value) ? value : 0;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void Save()
        {
            File.WriteAllLines(path, Values.Select(p => p.Key + "=" + p.Value));
        }
    }
}
