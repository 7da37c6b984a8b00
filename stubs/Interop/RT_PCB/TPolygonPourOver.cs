// Stand-in for the host's interop enum RT_PCB.TPolygonPourOver.
namespace RT_PCB
{
    public enum TPolygonPourOver
    {
        ePourOverNone,
        ePourOverSameNet,
        ePourOverSameNetPolygons
    }
}
