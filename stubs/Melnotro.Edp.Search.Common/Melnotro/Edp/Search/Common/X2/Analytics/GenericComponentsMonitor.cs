// Stand-in for the shared search analytics Melnotro.Edp.Search.Common.X2.Analytics.GenericComponentsMonitor: nothing is tracked here.
namespace Melnotro.Edp.Search.Common.X2.Analytics
{
    public static class GenericComponentsMonitor
    {
        public static void TrackUiMode(bool isTilesViewMode)
        {
        }
    }
}
