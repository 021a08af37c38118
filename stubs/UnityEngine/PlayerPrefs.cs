// Stand-in for Unity's PlayerPrefs: ints and strings kept in a file under persistentDataPath, so
// a second run sees what the first saved.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string loadedFrom;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null || loadedFrom != FilePath)
                    Reload();
                return values;
            }
        }

        /// <summary>Reads the file again, as a new run of the game does.</summary>
        internal static void Reload()
        {
            values = new Dictionary<string, string>();
            loadedFrom = FilePath;
            if (!File.Exists(loadedFrom))
                return;
            foreach (string line in File.ReadAllLines(loadedFrom))
            {
                int tab = line.IndexOf('\t');
                if (tab > 0)
                    values[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
            }
        }

        static void Save()
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, string> pair in values)
                lines.Add(Escape(pair.Key) + "\t" + Escape(pair.Value));
            File.WriteAllLines(FilePath, lines);
        }

        static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n");
        }

        static string Unescape(string s)
        {
            return s.Replace("\\n", "\n").Replace("\\t", "\t").Replace("\\\\", "\\");
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            string s;
            int v;
            // A value stored by SetString is still read as an int here when its text parses,
            // whereas Unity keeps the type and returns defaultValue for a key that holds a string.
            return Values.TryGetValue(key, out s) && int.TryParse(s, out v) ? v : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value.ToString();
            // Every set rewrites the whole file at once, whereas Unity holds changes in memory
            // until PlayerPrefs.Save or a normal quit.
            Save();
        }

        public static string GetString(string key, string defaultValue = "")
        {
            string s;
            return Values.TryGetValue(key, out s) ? s : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
            Save();
        }
    }
}
