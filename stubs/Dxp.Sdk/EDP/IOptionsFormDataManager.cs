// Stand-in for the host SDK's EDP.IOptionsFormDataManager: saves and restores an options page's settings when the host exports, imports or upgrades preferences.
using RT_CommonInterfaces;

namespace EDP
{
    public interface IOptionsFormDataManager
    {
        void SaveSettingsToFiles(IStrings argSettingsFiles);

        void LoadSettingsFromFiles(IStrings argSettingsFiles, string argDocumentsInstallPath);

        void LoadSettingsFromPreviousVersion(int previousVersionIndex);
    }
}
