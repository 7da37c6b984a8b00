/*
 * Holds the Zuken importer's settings and moves them between properties, the host's preferences
 * and layer map files. The constructor loads the saved preferences at once, so a new instance
 * already holds the saved values or the defaults. SavePreferences writes them back under the same
 * section and key names. The two layer map dictionaries are filled from their own preference
 * sections, and the caller can also replace them from a file or write them to one. AddProbe and
 * AddVccPowerPort keep the name lists free of blanks and duplicates.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DXP;
using PCB;
using SDKImporter.LogReport;
using SDKImporter.Preferences;

namespace SDKImporter.Zuken.CR5000
{
    /// <summary>
    /// The Zuken importer's settings, kept in the host's preferences. A layer map is a Zuken layer
    /// to Melnotro layer dictionary; a .MAP file holds one "Zuken layer=Melnotro layer" line a layer.
    /// Name lists are comma separated.
    /// </summary>
    public class ImporterOptions
    {
        private const char NameSeparator = ',';
        private const char LayerSeparator = '=';

        /// <summary>
        /// Section names in the preferences file; each layer map gets its own section, whose keys
        /// are Zuken layer names.
        /// </summary>
        private const string sectionNameLog = "Log";
        private const string sectionNamePCB = "PCB";
        private const string sectionNameSCH = "SCH";
        private const string sectionNameBoardLayerMap = "BoardLayerMap";
        private const string sectionNameFootprintLayerMap = "FootprintLayerMap";

        public ImporterOptions()
        {
            ReportOption = new LogReportOption();
            // PreferencesManager reads its file here, so the LoadPreferences call that follows
            // sees the stored values.
            PreferencesManager = new PreferencesManager(IClientHelper.GetClientAPI(GlobalVars.Client), "Importer_Zuken_CR5000");
            LoadPreferences();
        }

        private PreferencesManager PreferencesManager { get; }

        public ILogReportOption ReportOption { get; }

        public bool ForcePassivePinTypes { get; set; }
        public bool RecognizePowerPorts { get; set; }
        public string PowerPortsNames { get; set; }
        public bool RecognizeProbes { get; set; }
        public string ProbesNames { get; set; }
        public bool UseCommonLibrary { get; set; }
        public string LibraryName { get; set; }
        public string CommentFieldNames { get; set; }

        public string TestPointNames { get; set; }
        public bool HandleTemplateComps { get; set; }
        public string TemplateCompNames { get; set; }
        public string PlusMinusLayerNames { get; set; }
        public bool FixPlusMinusChar { get; set; }
        public string FontName { get; set; }

        /// <summary>
        /// Get-only, so the dictionaries are never replaced; loading and clearing change them in
        /// place.
        /// </summary>
        public Dictionary<string, string> BoardLayerMap { get; } = new Dictionary<string, string>();
        public Dictionary<string, string> FootprintLayerMap { get; } = new Dictionary<string, string>();

        public void AddProbe(string name)
        {
            ProbesNames = AddName(ProbesNames, name);
        }

        public void AddVccPowerPort(string name)
        {
            PowerPortsNames = AddName(PowerPortsNames, name);
        }

        private static string AddName(string names, string name)
        {
            // Splits, trims and drops empty entries before adding, then rejoins without spaces:
            // adding "P2" to " P1, ,P3" gives "P1,P3,P2", while adding "P1" gives "P1,P3". The
            // duplicate check is case-sensitive, and null names count as an empty list.
            List<string> list = (names ?? string.Empty).Split(NameSeparator).Select(n => n.Trim()).Where(n => n.Length > 0).ToList();
            if (!list.Contains(name))
            {
                list.Add(name);
            }
            return string.Join(NameSeparator.ToString(), list);
        }

        /// <summary>
        /// The file's lines replace the map.
        /// </summary>
        public void LoadLayersFromFile(Dictionary<string, string> layerMap, string fileName)
        {
            // The map is cleared before the file is read, so if reading throws, the map is left
            // empty.
            layerMap.Clear();
            foreach (string line in File.ReadAllLines(fileName))
            {
                int separator = line.IndexOf(LayerSeparator);
                // The test separator > 0 skips lines without '=' and lines that begin with it. The
                // split is at the first '=', so "TOP=Top=1" maps "TOP" to "Top=1". A repeated
                // Zuken layer keeps its last line.
                if (separator > 0)
                {
                    layerMap[line.Substring(0, separator)] = line.Substring(separator + 1);
                }
            }
        }

        public void SaveLayersToFile(Dictionary<string, string> layerMap, string fileName)
        {
            // Writes one line per entry in the dictionary's enumeration order, in the form that
            // LoadLayersFromFile reads back.
            File.WriteAllLines(fileName, layerMap.Select(entry => entry.Key + LayerSeparator + entry.Value));
        }

        public void LoadPreferences()
        {
            // Defaults apply when a key is missing or isn't a boolean: errors and warnings are
            // logged in full, events are not.
            ReportOption.Set_LogAllErrors(PreferencesManager.ReadBool(sectionNameLog, "LogAllErrors", true));
            ReportOption.Set_LogAllWarnings(PreferencesManager.ReadBool(sectionNameLog, "LogAllWarnings", true));
            ReportOption.Set_LogAllEvents(PreferencesManager.ReadBool(sectionNameLog, "LogAllEvents", false));

            ForcePassivePinTypes = PreferencesManager.ReadBool(sectionNameSCH, nameof(ForcePassivePinTypes), true);
            RecognizePowerPorts = PreferencesManager.ReadBool(sectionNameSCH, nameof(RecognizePowerPorts), true);
            PowerPortsNames = PreferencesManager.ReadString(sectionNameSCH, nameof(PowerPortsNames), string.Empty);
            RecognizeProbes = PreferencesManager.ReadBool(sectionNameSCH, nameof(RecognizeProbes), true);
            ProbesNames = PreferencesManager.ReadString(sectionNameSCH, nameof(ProbesNames), string.Empty);
            UseCommonLibrary = PreferencesManager.ReadBool(sectionNameSCH, nameof(UseCommonLibrary), false);
            LibraryName = PreferencesManager.ReadString(sectionNameSCH, nameof(LibraryName), string.Empty);
            CommentFieldNames = PreferencesManager.ReadString(sectionNameSCH, nameof(CommentFieldNames), string.Empty);

            TestPointNames = PreferencesManager.ReadString(sectionNamePCB, nameof(TestPointNames), string.Empty);
            HandleTemplateComps = PreferencesManager.ReadBool(sectionNamePCB, nameof(HandleTemplateComps), false);
            TemplateCompNames = PreferencesManager.ReadString(sectionNamePCB, nameof(TemplateCompNames), string.Empty);
            PlusMinusLayerNames = PreferencesManager.ReadString(sectionNamePCB, nameof(PlusMinusLayerNames), string.Empty);
            FixPlusMinusChar = PreferencesManager.ReadBool(sectionNamePCB, nameof(FixPlusMinusChar), false);
            // Stored under the key "Font" rather than the property name; SavePreferences uses the
            // same key.
            FontName = PreferencesManager.ReadString(sectionNamePCB, "Font", string.Empty);

            ReadLayerMap(sectionNameBoardLayerMap, BoardLayerMap);
            ReadLayerMap(sectionNameFootprintLayerMap, FootprintLayerMap);
        }

        public void SavePreferences()
        {
            // Each write rewrites the preferences file, so this method saves the file once per
            // setting.
            PreferencesManager.WriteBool(sectionNameLog, "LogAllErrors", ReportOption.Get_LogAllErrors());
            PreferencesManager.WriteBool(sectionNameLog, "LogAllWarnings", ReportOption.Get_LogAllWarnings());
            PreferencesManager.WriteBool(sectionNameLog, "LogAllEvents", ReportOption.Get_LogAllEvents());

            PreferencesManager.WriteBool(sectionNameSCH, nameof(ForcePassivePinTypes), ForcePassivePinTypes);
            PreferencesManager.WriteBool(sectionNameSCH, nameof(RecognizePowerPorts), RecognizePowerPorts);
            PreferencesManager.WriteString(sectionNameSCH, nameof(PowerPortsNames), PowerPortsNames);
            PreferencesManager.WriteBool(sectionNameSCH, nameof(RecognizeProbes), RecognizeProbes);
            PreferencesManager.WriteString(sectionNameSCH, nameof(ProbesNames), ProbesNames);
            PreferencesManager.WriteBool(sectionNameSCH, nameof(UseCommonLibrary), UseCommonLibrary);
            PreferencesManager.WriteString(sectionNameSCH, nameof(LibraryName), LibraryName);
            PreferencesManager.WriteString(sectionNameSCH, nameof(CommentFieldNames), CommentFieldNames);

            PreferencesManager.WriteString(sectionNamePCB, nameof(TestPointNames), TestPointNames);
            PreferencesManager.WriteBool(sectionNamePCB, nameof(HandleTemplateComps), HandleTemplateComps);
            PreferencesManager.WriteString(sectionNamePCB, nameof(TemplateCompNames), TemplateCompNames);
            PreferencesManager.WriteString(sectionNamePCB, nameof(PlusMinusLayerNames), PlusMinusLayerNames);
            PreferencesManager.WriteBool(sectionNamePCB, nameof(FixPlusMinusChar), FixPlusMinusChar);
            PreferencesManager.WriteString(sectionNamePCB, "Font", FontName);

            WriteLayerMap(sectionNameBoardLayerMap, BoardLayerMap);
            WriteLayerMap(sectionNameFootprintLayerMap, FootprintLayerMap);
        }

        private void ReadLayerMap(string section, Dictionary<string, string> layerMap)
        {
            // Adds to the map without clearing it, so entries already in the dictionary but absent
            // from the section stay; reading a missing section creates it empty.
            foreach (string zukenLayer in PreferencesManager.GetParamNames(section))
            {
                layerMap[zukenLayer] = PreferencesManager.ReadString(section, zukenLayer, string.Empty);
            }
        }

        private void WriteLayerMap(string section, Dictionary<string, string> layerMap)
        {
            // Only adds or overwrites: names already in the section but removed from the
            // dictionary stay in the preferences and come back on the next ReadLayerMap.
            foreach (KeyValuePair<string, string> entry in layerMap)
            {
                PreferencesManager.WriteString(section, entry.Key, entry.Value);
            }
        }
    }
}
