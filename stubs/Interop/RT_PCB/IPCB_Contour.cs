// Stand-in for the host's interop interface RT_PCB.IPCB_Contour.
namespace RT_PCB
{
    public interface IPCB_Contour
    {
        int GetState_Count();
        int GetState_PointX(int index);
        int GetState_PointY(int index);
    }
}
