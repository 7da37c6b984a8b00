// Stand-in for the host's interop enum RT_AnalyticsSch.TSelectionScope.
namespace RT_AnalyticsSch
{
    public enum TSelectionScope
    {
        PrimitivesAndSubPrimitives,
        eUnknown,
        eComponent
    }
}
