/*
 * Loads product identity from PrefFolder.ini in the directory returned by
 * Utils.GetEntryAssemblyDirectory and, if that file exists, an analytics user id from a shared
 * ProductImprovementProgram.ini. All reading happens in the constructor. It throws if the first
 * file is missing, if its [Preference Location] section is missing, or if Name, Version or
 * UniqueID is missing or empty. The second file is optional: a missing file, section or key leaves
 * AnalyticsMonitorUserId as an empty string, so callers can read it without null checks.
 */
using System;
using System.IO;
using IniParser;
using IniParser.Model;

namespace Melnotro.Performance.Monitor
{
    internal sealed class ProductInformation
    {
        private const string PrefFolderIniFilename = "PrefFolder.ini";
        private const string PipIniFilename = "ProductImprovementProgram.ini";
        private const string IniPrefLocationSection = "Preference Location";
        private const string IniGeneralSection = "General";
        private const string IniNameKey = "Name";
        private const string IniVersionKey = "Version";
        private const string UniqueIdKey = "UniqueID";
        private const string UserIdKey = "UserId";

        public string ProductName { get; private set; }
        public string ProductVersion { get; private set; }
        public string InstanceId { get; private set; }
        public string AnalyticsMonitorUserId { get; private set; } = string.Empty;

        public ProductInformation()
        {
            GetProductInformation();
        }

        private void GetProductInformation()
        {
            var fileName = Path.Combine(Utils.GetEntryAssemblyDirectory(), PrefFolderIniFilename);
            if (!File.Exists(fileName))
            {
                throw new Exception("Settings file not found.");
            }

            var parser = new FileIniDataParser();
            // Both files are read with Encoding.Default rather than a fixed encoding.
            var iniData = parser.ReadFile(fileName, System.Text.Encoding.Default);
            if (iniData == null)
            {
                throw new Exception("Cannot read ini file " + fileName);
            }

            var prefFolder = iniData[IniPrefLocationSection];
            if (prefFolder == null)
            {
                throw new Exception("Cannot find ini section [Preference Location].");
            }

            ProductName = prefFolder[IniNameKey];
            if (string.IsNullOrEmpty(ProductName))
            {
                throw new Exception("Product name not found.");
            }

            ProductVersion = prefFolder[IniVersionKey];
            if (string.IsNullOrEmpty(ProductVersion))
            {
                throw new Exception("Product version not found.");
            }

            // Read from the UniqueID key and exposed as InstanceId.
            InstanceId = prefFolder[UniqueIdKey];
            if (string.IsNullOrEmpty(InstanceId))
            {
                throw new Exception("Instance ID not found.");
            }

            // Despite its name, this variable holds the full path of the ini file, in a Melnotro
            // subfolder of the common application data folder.
            var pipFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Melnotro", PipIniFilename);
            if (File.Exists(pipFolder))
            {
                var pipData = parser.ReadFile(pipFolder, System.Text.Encoding.Default)?[IniGeneralSection];
                // The null-conditional reads cover a null parse result and a missing section as
                // well as a missing key.
                AnalyticsMonitorUserId = pipData?[UserIdKey] ?? string.Empty;
            }
        }
    }
}
