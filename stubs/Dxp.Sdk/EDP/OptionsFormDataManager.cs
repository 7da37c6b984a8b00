// Stand-in for the host SDK's EDP.OptionsFormDataManager: the base of an options page's data manager; a page that keeps no files does nothing.
using RT_CommonInterfaces;

namespace EDP
{
    public abstract class OptionsFormDataManager : IOptionsFormDataManager
    {
        public virtual void SaveSettingsToFiles(IStrings argSettingsFiles)
        {
        }

        public virtual void LoadSettingsFromFiles(IStrings argSettingsFiles, string argDocumentsInstallPath)
        {
        }

        public virtual void LoadSettingsFromPreviousVersion(int previousVersionIndex)
        {
        }
    }
}
