// Stand-in for the host's interop enum RT_AnalyticsMonitorInterface.TReportType.
namespace RT_AnalyticsMonitorInterface
{
    public enum TReportType
    {
        ERT_Default
    }
}
