using DXP;

namespace CSharpPlugin
{
    /// <summary>
    /// Saves and loads an options page's settings as files when the host exports or imports
    /// preferences.
    /// </summary>
    public abstract class OptionsFormDataManager
    {
        /// <summary>
        /// Writes the settings and adds the files written to the list.
        /// </summary>
        public void SaveSettingsToFiles(IStrings settingsFiles)
        {
            SaveSettingsToFilesImpl(settingsFiles);
        }

        /// <summary>
        /// Reads the settings from the listed files.
        /// </summary>
        public void LoadSettingsFromFiles(IStrings settingsFiles, string documentsInstallPath)
        {
            LoadSettingsFromFilesImpl(settingsFiles, documentsInstallPath);
        }

        protected abstract void SaveSettingsToFilesImpl(IStrings settingsFiles);

        protected abstract void LoadSettingsFromFilesImpl(IStrings settingsFiles, string documentsInstallPath);
    }
}
