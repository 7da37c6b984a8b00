// Stand-in for the host's interop interface RT_PCB.IPCB_Region2.
namespace RT_PCB
{
    public interface IPCB_Region2 : IPCB_Region
    {
        bool GetState_Enabled_vPolygon();
        IPCB_Polygon GetState_Polygon();
        bool GetState_TearDrop();
        double GetTrisArea();
        int GetState_SelfIntersectionsCount();
    }
}
