// Stand-in for the host's interop enum RT_PCB.TPolygonType.
namespace RT_PCB
{
    public enum TPolygonType
    {
        ePolygon,
        eSplitPlane,
        eCoverlayOutline
    }
}
