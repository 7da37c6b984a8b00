// Stand-in for the host's interop interface RT_PCB.IPCB_GeometricPolygon.
namespace RT_PCB
{
    public interface IPCB_GeometricPolygon
    {
        IPCB_Contour GetState_Contour(int index);
        int GetState_Count();
    }
}
