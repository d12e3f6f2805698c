using System;
using System.Collections.Generic;
using System.IO;

namespace App.Burning
{
    /// <summary>
    /// The program's settings: one "name=value" line each, in a plain text file under the
    /// user's application data folder. Every change is written at once.
    /// </summary>
    internal class ConfigStore
    {
        private readonly string path;

        public readonly string Folder;
        private readonly Dictionary<string, string> values = new Dictionary<string, string>();

        public ConfigStore()
        {
            Folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "DVDBurner");
            Directory.CreateDirectory(Folder);
            path = Path.Combine(Folder, "settings.txt");
            if (File.Exists(path))
            {
                foreach (string line in File.ReadAllLines(path))
                {
                    int eq = line.IndexOf('=');
                    // Only the first '=' splits a line, so a value may hold more of them. A line
                    // with no '=', or one that starts with it, is skipped, and a later line for
                    // the same name wins.
                    if (eq > 0)
                    {
                        values[line.Substring(0, eq)] = line.Substring(eq + 1);
                    }
                }
            }
        }

        public string Get(string name, string defaultValue)
        {
            string value;
            return values.TryGetValue(name, out value) ? value : defaultValue;
        }

        public void Set(string name, string value)
        {
            // The value is stored before the write, so Get returns it even if writing the file
            // throws.
            values[name] = value;
            var lines = new List<string>();
            foreach (var pair in values)
            {
                lines.Add(pair.Key + "=" + pair.Value);
            }
            // The whole file is rewritten from the dictionary on every Set, with the lines in the
            // dictionary's enumeration order.
            File.WriteAllLines(path, lines);
        }
    }
}
