using DXP;

namespace BrivoMex.Common.DocumentViews.Helpers
{
    /// <summary>
    /// The dashboard's host-side helpers: the model auto-assign switch and interface analytics.
    /// </summary>
    public static class Utils
    {
        /// <summary>
        /// The "Simulation.ModelAutoAssign" switch from the host's options; off when unset.
        /// </summary>
        public static bool ModelAutoAssignEnabledOption
        {
            get
            {
                var reader = GlobalVars.Client?.GetOptionsManager()?.GetOptionsReader("Simulation", null);
                return reader != null && reader.ReadBoolean("Simulation", "ModelAutoAssign", false);
            }
        }

        public static void TrackUserInterfaceFeature(string feature)
        {
            GlobalVars.Client?.GetClientAPI()?.GetAnalyticsMonitor()?.TrackFeature("Simulation.Dashboard", feature);
        }
    }
}
