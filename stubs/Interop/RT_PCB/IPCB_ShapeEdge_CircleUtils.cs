// Stand-in for the host's interop interface RT_PCB.IPCB_ShapeEdge_CircleUtils.
namespace RT_PCB
{
    public interface IPCB_ShapeEdge_CircleUtils
    {
        double Get_CentralAngle();
        void Set_CentralAngle(double angle);
    }
}
