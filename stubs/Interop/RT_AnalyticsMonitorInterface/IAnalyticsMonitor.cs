// Stand-in for the host's interop interface RT_AnalyticsMonitorInterface.IAnalyticsMonitor.
namespace RT_AnalyticsMonitorInterface
{
    public interface IAnalyticsMonitor
    {
        bool GetEnabled();
        void TrackFeatureValue(string scope, string feature, int value);
    }
}
