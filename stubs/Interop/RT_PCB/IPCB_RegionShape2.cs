// Stand-in for the host's interop interface RT_PCB.IPCB_RegionShape2.
namespace RT_PCB
{
    public interface IPCB_RegionShape2
    {
        void ClearEdges();
        IPCB_ShapeEdge Insert(int index, TPCB_ShapeEdgeType edgeType);
        IPCB_ShapeEdge GetState_Edge(int index);
        void UpdateContourFromShape(bool updateRegion);
        int GetState_EdgeCount();
    }
}
