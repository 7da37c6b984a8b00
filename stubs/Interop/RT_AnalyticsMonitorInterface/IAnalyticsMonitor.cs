// Stand-in for the host's interop interface RT_AnalyticsMonitorInterface.IAnalyticsMonitor.
namespace RT_AnalyticsMonitorInterface
{
    public interface IAnalyticsMonitor
    {
        bool GetEnabled();
        void TrackFeatureValue(string scope, string feature, int value);
        void TrackFeature(string scope, string feature);
        void TrackFeatureBoolean(string scope, string feature, bool value);
        void TrackFeatureStart(string scope, string feature);
        void TrackFeatureStop(string scope, string feature);
        void TrackFeatureCancel(string scope, string feature);
    }
}
