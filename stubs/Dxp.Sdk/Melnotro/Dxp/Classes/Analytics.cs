// Stand-in for the host SDK's Melnotro.Dxp.Classes.Analytics: a feature use is counted by the host's analytics monitor.
namespace Melnotro.Dxp.Classes
{
    public static class Analytics
    {
        public static string GetServerScope() => DXP.Analytics.GetServerScope();

        public static void TrackServerScopeFeature(string scope, string feature)
        {
            DXP.GlobalVars.ClientApi?.GetAnalyticsMonitor()?.TrackFeatureValue(scope, feature, 1);
        }
    }
}
