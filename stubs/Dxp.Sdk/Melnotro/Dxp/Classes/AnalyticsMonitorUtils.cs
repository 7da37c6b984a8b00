// Stand-in for the host SDK's Melnotro.Dxp.Classes.AnalyticsMonitorUtils: a feature use is reported to the host's analytics monitor.
namespace Melnotro.Dxp.Classes
{
    public static class AnalyticsMonitorUtils
    {
        public static void AnalyticsTrackFeature(string scope, string feature)
        {
            DXP.GlobalVars.ClientApi?.GetAnalyticsMonitor()?.TrackFeature(scope, feature);
        }
    }
}
