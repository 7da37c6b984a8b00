/*
 * Builds the analytics scope name for performance metrics and records integer feature values under
 * that scope.
 */
using DXP;

namespace Melnotro.Dxp.Classes
{
    public static class PerformanceAnalytics
    {
        public static string GetPerformanceScope()
        {
            return "Performance";
        }

        public static string GetServerPerformanceScope()
        {
            var serverScope = Analytics.GetServerScope();
            // An empty server scope gives just "Performance"; a server scope "S" gives
            // "S.Performance".
            if (!string.IsNullOrEmpty(serverScope))
                serverScope += ".";

            return serverScope + GetPerformanceScope();
        }

        public static void TrackServerPerformanceScopeFeatureValue(string argFeature, int argValue)
        {
            var monitor = GlobalVars.Client?.GetClientAPI()?.GetAnalyticsMonitor();
            // Nothing is recorded when the client, its API or the monitor is missing, or when the
            // monitor is disabled.
            if (monitor == null || !monitor.GetEnabled())
                return;

            monitor.TrackFeatureValue(GetServerPerformanceScope(), argFeature, argValue);
        }
    }
}
