// Stand-in for the host's interop enum RT_PCB.TPCB_ShapeEdgeType.
namespace RT_PCB
{
    public enum TPCB_ShapeEdgeType
    {
        ePCB_ShapeEdge_ArcCenter,
        ePCB_ShapeEdge_Line
    }
}
