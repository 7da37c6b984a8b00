// Stand-in for the host's interop enum RT_PerformanceAnalytics.TPlacementSource.
namespace RT_PerformanceAnalytics
{
    public enum TPlacementSource
    {
        ePlacementSource_PlacedFromComponentDropped
    }
}
