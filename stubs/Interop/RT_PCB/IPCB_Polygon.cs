// Stand-in for the host's interop interface RT_PCB.IPCB_Polygon.
namespace RT_PCB
{
    public interface IPCB_Polygon : IPCB_Group
    {
        int GetState_PointCount();
        PCB.PolySegment GetState_Segments(int index);
        string GetState_Name();
    }
}
