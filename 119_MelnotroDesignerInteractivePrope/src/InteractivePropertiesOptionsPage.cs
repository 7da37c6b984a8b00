using Melnotro.Designer.InteractiveProperties.Common;
using IniParser;
using IniParser.Model;
using Microsoft.Win32;
using RT_ClientServerInterface;
using RT_CommonInterfaces;
using System;
using System.IO;
using System.Linq;
using System.Text;
using DXP;
using EDP;

namespace Melnotro.Designer.InteractiveProperties.Server
{
    internal class InteractivePropertiesOptionsPage : OptionsForm
    {
        protected override IOptionsFormDataManager CreateDataManager()
        {
            return new InteractivePropertiesOptionsPageManager();
        }
    }

    internal class InteractivePropertiesOptionsPageManager : OptionsFormDataManager
    {
        /// <summary>
        /// Appended to the product's registry root. Each subkey below it becomes one INI section,
        /// and each value becomes one key.
        /// </summary>
        const string CSpecialKeySoftwareMelnotroAppDxpPrefix = "\\Preferences\\InteractiveProperties";
        const string CPreferencesIniFileName = "InteractiveProperties.ini";

        // this method is used to gather settings files to be saved for current active version
        public override void SaveSettingsToFiles(IStrings argSettingsFiles)
        {
            // A one-element array used as an out slot; it stays empty unless the INI file exists
            // after writing.
            var path = new[] { "" };
            SaveSettingsToFilesCore(path, DXP.GlobalVars.Client.GetClientAPI().SpecialKey_SoftwareMelnotroAppDXP());

            if (!string.IsNullOrEmpty(path[0]))
            {
                argSettingsFiles.Add(path[0]);
            }
        }

        private void SaveSettingsToFilesCore(string[] argSettingsFiles, string registryPath)
        {
            var path = DXP.GlobalVars.Client.GetClientAPI().SpecialFolder_ExportPreferences() + CPreferencesIniFileName;
            // The old export is deleted first, so a missing writer or registry key leaves no stale
            // file for the caller to report.
            if (File.Exists(path))
            {
                File.Delete(path);
            }

            var writer = DXP.GlobalVars.Client.GetOptionsManager()?.GetOptionsWriter_ForIniFile(path);

            if (writer == null)
            {
                return;
            }

            // Read preferences from Registry
            var specialKeySoftwareMelnotroAppDXP = registryPath + InteractivePropertiesOptionsPageManager.CSpecialKeySoftwareMelnotroAppDxpPrefix;
            var key = Registry.CurrentUser.OpenSubKey(specialKeySoftwareMelnotroAppDXP);

            if (key == null) return;

            var subKeyNames = key.GetSubKeyNames();
            foreach (var sname in subKeyNames)
            {
                var subKey = key.OpenSubKey(sname);

                if (subKey == null) continue;

                var valueNames = subKey.GetValueNames();
                foreach (var vname in valueNames)
                {
                    var value = subKey.GetValue(vname);

                    // Save preferences in INI file
                    var sValue = Convert.ToBase64String(subKey.GetValueKind(vname) == RegistryValueKind.Binary ? (byte[])value : Encoding.UTF8.GetBytes((string)value));
                    // Binary values are stored as Base64 of their raw bytes. Every other value is
                    // cast to string and stored as Base64 of its UTF-8 bytes, e.g. "abc" becomes
                    // "YWJj".
                    writer.WriteString(sname, vname, sValue);
                }
            }

            writer.Flush();

            if (File.Exists(path))
            {
                // Reported only when the flush actually produced a file.
                argSettingsFiles[0] = path;
            }
        }

        // This method is used to restore settings for current active version.
        // It is demanded that this method must also take care of the file move done during the actual upgrade.
        public override void LoadSettingsFromFiles(RT_CommonInterfaces.IStrings argSettingsFiles, String argDocumentsInstallPath)
        {
            var settings = new string[argSettingsFiles.GetCount()];
            for (int i = 0; i < argSettingsFiles.GetCount(); ++i)
            {
                settings[i] = argSettingsFiles.GetItem(i);
            }

            LoadSettingsFromFilesCore(settings, argDocumentsInstallPath, DXP.GlobalVars.Client.GetClientAPI().SpecialKey_SoftwareMelnotroAppDXP());
        }

        private void LoadSettingsFromFilesCore(string[] argSettingsFiles, String argDocumentsInstallPath, string registryPath)
        {
            // Open current registry path
            var specialKeySoftwareMelnotroAppDXP = registryPath + CSpecialKeySoftwareMelnotroAppDxpPrefix;
            // Opened writable, or created when absent, so a restore also works when the current
            // version has no preferences yet.
            var key = Registry.CurrentUser.OpenSubKey(specialKeySoftwareMelnotroAppDXP, true) ?? Registry.CurrentUser.CreateSubKey(specialKeySoftwareMelnotroAppDXP);
            for (int i = 0; i < argSettingsFiles.Length; i++)
            {
                var settings = argSettingsFiles[i];
                var file = Path.GetFileName(settings);

                // Only a file named exactly InteractiveProperties.ini (ordinal, case-sensitive) is
                // read. The first match is applied and any later files are ignored.
                if (file != null && file.Equals(CPreferencesIniFileName))
                {
                    var iniParser = new FileIniDataParser();
                    IniData data = iniParser.ReadFile(settings);

                    var sections = data.Sections.Select(x => x).ToList();
                    foreach (var section in sections)
                    {
                        var subKey = key?.OpenSubKey(section.SectionName, true) ??
                                     key?.CreateSubKey(section.SectionName);

                        if (subKey == null)
                        {
                            continue;
                        }

                        // Read preferences and save in Registry
                        var names = section.Keys.Select(x => x);
                        foreach (var name in names)
                        {
                            // A value that already exists as binary is Base64-decoded to its raw
                            // bytes and written back as binary. Every other value is decoded to
                            // UTF-8 text and written back as a string, e.g. "YWJj" becomes "abc".
                            object value = Convert.FromBase64String(name.Value);
                            var kind = subKey.GetValue(name.KeyName) != null && subKey.GetValueKind(name.KeyName) == RegistryValueKind.Binary ? RegistryValueKind.Binary : RegistryValueKind.String;
                            if (kind == RegistryValueKind.String)
                            {
                                value = Encoding.UTF8.GetString((byte[])value);
                            }

                            subKey.SetValue(name.KeyName, value, kind);
                        }
                    }

                    return;
                }
            }
        }

        // This method handles the transition from previous versions to the current one (see RegisterSettingsFilesIntoUpgradeManagement in Initialization Code)
        public override void LoadSettingsFromPreviousVersion(int previousVersionIndex)
        {
            // Upgrades by exporting the previous version's registry key to the INI file and then
            // importing that file into the current version's key.
            var previousVersionRegistry = DXP.GlobalVars.Client.GetClientAPI().GetPrevSettings_SpecialKey_SoftwareMelnotroAppDXP(previousVersionIndex);
            var currentRegistry = DXP.GlobalVars.Client.GetClientAPI().SpecialKey_SoftwareMelnotroAppDXP();

            // Retrieve current settings from preious version
            var files = new[] { "" };
            
            // Create directory if it doesn't exist
            var dir = Path.GetDirectoryName(DXP.GlobalVars.Client.GetClientAPI().SpecialFolder_ExportPreferences() + CPreferencesIniFileName);
            // Created here so the export below has a folder to write into.
            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
            
            // If the previous version had no preferences, files[0] stays empty and the load
            // matches no file; it only creates the current key.
            SaveSettingsToFilesCore(files, previousVersionRegistry);

            // Load settings for current version
            LoadSettingsFromFilesCore(files, string.Empty, currentRegistry);
        }
    }
}
