/*
 * Keeps a simple INI-style settings store in memory and on disk. The constructor picks the file
 * path and reads the file once. Reads then come from the in-memory dictionaries, and every write
 * updates them and rewrites the whole file. Section and key names match without regard to case.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using RT_ClientServerInterface;

namespace SDKImporter.Preferences
{
    /// <summary>
    /// An importer's settings, kept as "[Section]" and "Name=Value" lines in &lt;name&gt;.ini in the
    /// host's application data folder. Each write saves the file.
    /// </summary>
    public class PreferencesManager
    {
        private readonly string fileName;
        private readonly Dictionary<string, Dictionary<string, string>> sections =
            new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);

        public PreferencesManager(IClientAPI_Interface clientApi, string name)
        {
            // Uses the host's application data folder when the client API gives one, and otherwise
            // the user's roaming application data folder.
            string folder = clientApi?.SpecialFolder_MelnotroApplicationData();
            if (string.IsNullOrEmpty(folder))
            {
                folder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            }
            fileName = Path.Combine(folder, name + ".ini");
            Load();
        }

        private void Load()
        {
            // A missing file leaves the store empty; the file is created on the first write.
            if (!File.Exists(fileName)) return;
            Dictionary<string, string> section = null;
            foreach (string raw in File.ReadAllLines(fileName))
            {
                string line = raw.Trim();
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    section = Section(line.Substring(1, line.Length - 2));
                }
                else if (section != null && line.Contains("="))
                {
                    // Lines before the first section header and lines without '=' are ignored. The
                    // split is at the first '=', so "Path=a=b" stores "a=b" under "Path". A
                    // repeated key keeps its last value, and spaces beside '=' stay part of the
                    // key and the value.
                    int index = line.IndexOf('=');
                    section[line.Substring(0, index)] = line.Substring(index + 1);
                }
            }
        }

        private void Save()
        {
            // Creates the folder if needed, then writes every section, including empty ones that
            // Section created during a read.
            Directory.CreateDirectory(Path.GetDirectoryName(fileName));
            File.WriteAllLines(fileName, sections.SelectMany(s => new[] { "[" + s.Key + "]" }.Concat(s.Value.Select(v => v.Key + "=" + v.Value))));
        }

        private Dictionary<string, string> Section(string name)
        {
            Dictionary<string, string> section;
            // Looking up a section creates it when absent, so readers and writers never get a null
            // section.
            if (!sections.TryGetValue(name, out section))
            {
                section = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                sections[name] = section;
            }
            return section;
        }

        public string ReadString(string section, string name, string defaultValue)
        {
            string value;
            return Section(section).TryGetValue(name, out value) ? value : defaultValue;
        }

        public bool ReadBool(string section, string name, bool defaultValue)
        {
            bool value;
            // bool.TryParse accepts "True" or "false" in any case; any other value, or a missing
            // one, gives the default.
            return bool.TryParse(ReadString(section, name, null), out value) ? value : defaultValue;
        }

        public void WriteString(string section, string name, string value)
        {
            // Null is stored as an empty string, so ReadString later returns "" rather than the
            // default.
            Section(section)[name] = value ?? string.Empty;
            Save();
        }

        public void WriteBool(string section, string name, bool value)
        {
            WriteString(section, name, value.ToString());
        }

        public IEnumerable<string> GetParamNames(string section)
        {
            // Returns a copy of the names, so callers can write to the same section while
            // iterating.
            return Section(section).Keys.ToList();
        }
    }
}
