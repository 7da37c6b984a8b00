// Stand-in for the SelsaRix UI library's SelsaRix.UI.ConfigurationHelper.
using System;
using System.IO;
using SelsaRix.ConfigurationStore.Models;

namespace SelsaRix.UI
{
    /// <summary>
    /// Names and folders that follow from a CAD tool's settings model: ConfigurationModelMelnotro
    /// is the tool "Melnotro".
    /// </summary>
    public static class ConfigurationHelper
    {
        public static string GetSourceProductName(ConfigurationModel configuration)
        {
            return configuration.GetType().Name.Replace(nameof(ConfigurationModel), string.Empty);
        }

        public static string GetCadSystemDisplayName(ConfigurationModel configuration)
        {
            return GetSourceProductName(configuration);
        }

        public static string GetDefaultCatalogName(ConfigurationModel configuration)
        {
            return GetSourceProductName(configuration) + " Catalog";
        }

        /// <summary>
        /// The settings can sign in: they hold a login and a password.
        /// </summary>
        public static bool CheckConfiguration(ConfigurationModel configuration)
        {
            return !string.IsNullOrEmpty(configuration?.UserLogin) && !string.IsNullOrEmpty(configuration.UserPassword);
        }

        public static string GetAppDataFolder(ConfigurationModel configuration)
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "SelsaRix", GetSourceProductName(configuration));
        }

        public static string GetLogFolder(ConfigurationModel configuration)
        {
            var folder = Path.Combine(GetAppDataFolder(configuration), "Logs");
            Directory.CreateDirectory(folder);
            return folder;
        }
    }
}
