// Stand-in for the host's interop interface RT_PCB.IPCB_ShapeEdge.
namespace RT_PCB
{
    public interface IPCB_ShapeEdge
    {
        TCoordPoint GetState_StartPt();
        void SetState_StartPt(TCoordPoint point);
        TCoordPoint GetState_EndPt();
        void SetState_EndPt(TCoordPoint point);
        TPCB_ShapeEdgeType GetState_EdgeType();
    }
}
