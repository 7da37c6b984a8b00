// Stand-in for the host's interop interface RT_PCB.IPCB_Region.
namespace RT_PCB
{
    public interface IPCB_Region : IPCB_Primitive
    {
        string GetState_Name();
        TRegionKind GetState_Kind();
        int GetHoleCount();
        IPCB_Contour GetMainContour();
        long GetState_Area();
    }
}
