namespace JTAGMaps.Source_Code
{
    using System;
    using System.IO;
    using DXP;
    using CSharpPlugin;
    using Newtonsoft.Json;

    /// <summary>
    /// Provides data management for license configuration settings, including loading and saving configuration
    /// from and to JsonFiles for use in application export preferences.
    /// </summary>
    internal class LicenseConfigurationDataManager : OptionsFormDataManager
    {
        private const string FileName_JTAGMapsPref_LicenseConfig = "JTAGMaps_LicenseConfig.json";

        private LicenseConfiguration licenseConfig;

        /// <summary>
        /// Initializes a new instance of the LicenseConfigurationDataManager class with the specified license configuration
        /// settings.
        /// </summary>
        /// <param name="licenseConfig">The license configuration settings to be managed by this data manager. Cannot be null.</param>
        public LicenseConfigurationDataManager(LicenseConfiguration licenseConfig)
        {
            this.licenseConfig = licenseConfig;
        }

        /// <summary>
        /// Gets or sets the current license configuration.
        /// </summary>
        public LicenseConfiguration CurrentLicenseConfig
        {
            get
            {
                return licenseConfig;
            }
            set
            {
                licenseConfig = value;
            }
        }

        /// <summary>
        /// Saves the current settings data to a file and adds the file name to the specified strings collection if the
        /// file is successfully created.
        /// </summary>
        /// <param name="settingsFiles">The collection of file names associated with the settings data. If the settings file is saved successfully,
        /// its name is added to this collection.</param>
        protected override void SaveSettingsToFilesImpl(IStrings settingsFiles)
        {
            // When there is no client API this is an empty string, and the write below then
            // throws.
            string jsonFile = GetJsonFileName();
            SaveToJsonFile(jsonFile);
            // The file is listed only when it exists; if there is no configuration nothing is
            // written, but a file left over from an earlier export is still listed.
            if (File.Exists(jsonFile))
            {
                settingsFiles.Add(jsonFile);
            }
        }

        /// <summary>
        /// Loads settings from files and applies them using the specified document installation path.
        /// </summary>
        /// <param name="settingsFiles">The collection of file names containing the settings to be loaded. Must not be null.</param>
        /// <param name="documentsInstallPath">The path to the installed documents used for resolving relative file references. Must not be null or empty.</param>
        protected override void LoadSettingsFromFilesImpl(IStrings settingsFiles, string documentsInstallPath)
        {
            for (int i = 0; i < settingsFiles.GetCount(); i++)
            {
                string fileName = settingsFiles.GetItem(i);
                // Files are matched by their bare name only; the first match ends the loop,
                // whether or not it exists.
                if (Path.GetFileName(fileName) == FileName_JTAGMapsPref_LicenseConfig)
                {
                    if (!File.Exists(fileName))
                    {
                        break;
                    }
                    LoadFromJsonFile(fileName);
                    break;
                }
            }
        }

        /// <summary>
        /// Gets the full path to the JSON file used for storing application export preferences.
        /// </summary>
        private string GetJsonFileName()
        {
            IClientAPI_Interface clientAPI = IClientHelper.GetClientAPI(GlobalVars.Client);
            if (clientAPI == null)
                return string.Empty;

            return Path.Combine(clientAPI.SpecialFolder_ExportPreferences(), FileName_JTAGMapsPref_LicenseConfig);
        }

        /// <summary>
        /// Serializes the current license configuration to a JSON file at the specified path.
        /// </summary>
        /// <param name="jsonFile">The file path where the license configuration will be saved in JSON format. Cannot be null or empty.</param>
        private void SaveToJsonFile(string jsonFile)
        {
            if (licenseConfig != null)
            {
                File.WriteAllText(jsonFile, JsonConvert.SerializeObject(licenseConfig, Newtonsoft.Json.Formatting.Indented));
            }
        }

        /// <summary>
        /// Loads license configuration data from a JSON file and applies it to the active license configuration form, if available.
        /// </summary>
        /// <param name="jsonFile">The path to the JSON file containing the license configuration data to load.</param>
        private void LoadFromJsonFile(string jsonFile)
        {
            // When no form instance is available, the file is not read and licenseConfig stays as
            // it was.
            ConfigureLicenseForm configureLicenseForm = ConfigureLicenseForm.GetInstance();
            if (configureLicenseForm != null)
            {
                // A file containing "null" deserialises to null and replaces the current
                // configuration with null; later saves then write nothing.
                licenseConfig = JsonConvert.DeserializeObject<LicenseConfiguration>(File.ReadAllText(jsonFile));
                if (licenseConfig != null)
                {
                    configureLicenseForm.SetLicenseConfiguration(licenseConfig);
                }
            }
        }
    }

    /// <summary>
    /// Represents configuration settings for how a license is accessed and managed, including the type of license,
    /// file or server details, and port number for license server connections.
    /// </summary>
    public class LicenseConfiguration
    {
        /// <summary>
        /// LicenseType constant for License File
        /// </summary>
        public const int LICENSE_TYPE_FILE = 1;
        /// <summary>
        /// LicenseType constant for License via remote server
        /// </summary>
        public const int LICENSE_TYPE_SERVER = 2;

        private int licenseType;
        private string licenseFileName;
        private string licenseServerName;
        private int portNumber;
        private bool hidePlusFeatures;

        /// <summary>
        /// These defaults match the fallback values used in Load, so a fresh object and one loaded
        /// from empty options agree.
        /// </summary>
        public LicenseConfiguration()
        {
            this.licenseType = LICENSE_TYPE_FILE;
            this.licenseFileName = string.Empty;
            this.licenseServerName = string.Empty;
            this.portNumber = 5093; // Default port for JTAGMaps license server
            this.hidePlusFeatures = false; // Default NOT to hide Plus Features
        }

        /// <summary>
        /// Gets or sets the type of license.
        /// </summary>
        public int LicenseType
        {
            get
            {
                return this.licenseType;
            }
            set
            {
                this.licenseType = value;
            }
        }

        /// <summary>
        /// Gets or sets the file name of the license.
        /// </summary>
        public string LicenseFileName
        {
            get
            {
                return licenseFileName;
            }
            set
            {
                this.licenseFileName = value;
            }
        }

        /// <summary>
        /// Gets or sets the name of the license server.
        /// </summary>
        public string LicenseServerName
        {
            get
            {
                return licenseServerName;
            }
            set
            {
                this.licenseServerName = value;
            }
        }

        /// <summary>
        /// Gets or sets the port number.
        /// </summary>
        public int PortNumber
        {
            get
            {
                return portNumber;
            }
            set
            {
                this.portNumber = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the 'PLUS' features are hidden.
        /// </summary>
        public bool HidePlusFeatures
        {
            get
            {
                return hidePlusFeatures;
            }
            set
            {
                this.hidePlusFeatures = value;
            }
        }

        /// <summary>
        /// Loads license configuration settings from the server options reader.
        /// </summary>
        public void Load()
        {
            // The fallback values used here must stay in step with the constructor's defaults.
            var reader = Utils.ServerOptionsReader("JTAGMaps");
            string strSectionName = "License";
            this.licenseType = reader.ReadInteger(strSectionName, "LicenseType", LICENSE_TYPE_FILE);
            this.licenseFileName = reader.ReadString(strSectionName, "LicenseFileName", string.Empty);
            this.licenseServerName = reader.ReadString(strSectionName, "LicenseServerName", string.Empty);
            this.portNumber = reader.ReadInteger(strSectionName, "PortNumber", 5093);
            this.hidePlusFeatures = reader.ReadBoolean(strSectionName, "HidePlusFeatures", false); // Default to false
        }

        /// <summary>
        /// Saves the current license configuration to the server options writer.
        /// </summary>
        public void Save()
        {
            var writer = Utils.ServerOptionsWriter("JTAGMaps");
            string strSectionName = "License";

            writer.WriteInteger(strSectionName, "LicenseType", this.licenseType);
            writer.WriteString(strSectionName, "LicenseFileName", this.licenseFileName);
            writer.WriteString(strSectionName, "LicenseServerName", this.licenseServerName);
            writer.WriteInteger(strSectionName, "PortNumber", this.portNumber);
            writer.WriteBoolean(strSectionName, "HidePlusFeatures", this.hidePlusFeatures);
        }

        /// <summary>
        /// Sets the licensing environment variables for this process and any child it starts
        /// afterwards. File mode turns off network lookup with "no_net". Server mode sets host and
        /// port but does not clear LSERVRC left from an earlier file-mode call. Any other type sets
        /// nothing.
        /// </summary>
        public void SetEnvironmentVariables()
        {
            if (licenseType == LICENSE_TYPE_FILE)
            {
                Environment.SetEnvironmentVariable("LSERVRC", licenseFileName);
                Environment.SetEnvironmentVariable("LSFORCEHOST", "no_net");
            }
            else if (licenseType == LICENSE_TYPE_SERVER)
            {
                Environment.SetEnvironmentVariable("LSFORCEHOST", licenseServerName);
                // A port of 5093 is written as the string "5093".
                Environment.SetEnvironmentVariable("LSPORT", portNumber.ToString());
            }
        }
    }
}
