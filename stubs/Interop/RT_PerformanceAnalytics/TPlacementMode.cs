// Stand-in for the host's interop enum RT_PerformanceAnalytics.TPlacementMode.
namespace RT_PerformanceAnalytics
{
    public enum TPlacementMode
    {
    }
}
