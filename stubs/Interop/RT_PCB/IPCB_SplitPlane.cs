// Stand-in for the host's interop interface RT_PCB.IPCB_SplitPlane.
namespace RT_PCB
{
    public interface IPCB_SplitPlane : PCBInterfaces.IPCB_Polygon2
    {
        void Pour();
    }
}
