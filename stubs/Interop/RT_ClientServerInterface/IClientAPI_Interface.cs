// Stand-in for the host's interop interface RT_ClientServerInterface.IClientAPI_Interface.
namespace RT_ClientServerInterface
{
    public interface IClientAPI_Interface
    {
        RT_LoggerInterfaces.ILogManager GetLogManager();
        string SpecialFolder_MelnotroSystemDocumentImages();
        RT_AnalyticsMonitorInterface.IAnalyticsMonitor GetAnalyticsMonitor();
        string SpecialFolder_MelnotroSystem();
        string SpecialFolder_DesignTemplates();
        string SpecialFolder_ExportPreferences();
        bool GetPrefOpenTasksIfNothingOpen();
        int GetPrefNoRestoreKindCount();
        string GetPrefNoRestoreKind(int index);
        void SetPrefNoRestoreKindAdd(string kind);
        RT_NetworkActivityMonitor.INetworkActivityMonitor GetNetworkActivityMonitor();
        string GetCurrentThemeID();
        IInternalOptions GetInternalOptions();
        string GetCurrentProductFullBuild();
        string SpecialKey_SoftwareMelnotroAppDXP();
        string SpecialFolder_MelnotroApplicationData();
        string SpecialFolder_MelnotroLibrary();
        string SpecialFolder_MelnotroExtensions();
        string SpecialFolder_MelnotroAllUserApplicationData();
        string SpecialFolder_MelnotroSystemButtons();
        string SpecialFolder_MelnotroHelp();
        string ExtractWholeFileNameFromPath(string path);
        bool ExistSpecific(string path);
        string ConvertFileNameToExeFileName(string fileName);
        string GetPrevSettings_SpecialKey_SoftwareMelnotroAppDXP(int previousVersionIndex);
    }
}
