/*
 * Composes an analytics feature name from a server name plus a placement source and mode, each
 * enum indexing a fixed text table by its integer value.
 */
namespace Melnotro.Sch.Core.Utils
{
    public static class PerformanceAnalytics
    {
        private static readonly string[] Sources = { "undefined", "schlib", "intlib", "dblib", "afs" };
        private static readonly string[] Modes = { "action", "drag/drop" };

        public static string BuildPlacementFeatureName(string server,
            RT_PerformanceAnalytics.TPlacementSource placementSource, RT_PerformanceAnalytics.TPlacementMode placementMode)
        {
            // Source values outside 0 to 4, or mode values outside 0 to 1, throw
            // IndexOutOfRangeException. For example, source 2 and mode 0 with server S give
            // Placement.ComponentsPanel.S.intlib.action.
            string source = Sources[(int)placementSource];
            string mode = Modes[(int)placementMode];

            return "Placement.ComponentsPanel." + server + "." + source + "." + mode;
        }
    }
}
