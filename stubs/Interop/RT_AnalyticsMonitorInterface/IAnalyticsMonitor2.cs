// Stand-in for the host's interop interface RT_AnalyticsMonitorInterface.IAnalyticsMonitor2.
namespace RT_AnalyticsMonitorInterface
{
    public interface IAnalyticsMonitor2 : IAnalyticsMonitor
    {
        ulong CreateReportSession();
        void DestroyReportSession(ulong sessionId);
        void AddValue(ulong sessionId, string key, double value);
        void ReportValue(ulong sessionId, string key, TReportType reportType, string name);
    }
}
