// Stand-in for the host's interop interface RT_ClientServerInterface.IClientAPI_Interface.
namespace RT_ClientServerInterface
{
    public interface IClientAPI_Interface
    {
        RT_LoggerInterfaces.ILogManager GetLogManager();
        string SpecialFolder_MelnotroSystemDocumentImages();
        RT_AnalyticsMonitorInterface.IAnalyticsMonitor GetAnalyticsMonitor();
    }
}
