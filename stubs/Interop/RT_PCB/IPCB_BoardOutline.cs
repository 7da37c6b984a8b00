// Stand-in for the host's interop interface RT_PCB.IPCB_BoardOutline.
namespace RT_PCB
{
    public interface IPCB_BoardOutline : IPCB_Primitive
    {
        double GetState_AreaSize();
        IPCB_BendingLine GetState_SelectedBendingLine();
        void InvalidateBoardRegions();
        void Set3DLock(bool value, IPCB_BoardRegion region);
        void FindIntersectedRegions(IPCB_BendingLine bendingLine);
        string GetState_IntersectedRegionName(int index);
        int IntersectedRegionsCount();
    }
}
