// Stand-in for the host's interop interface RT_PCB.IPCB_SplitPlaneRegion.
namespace RT_PCB
{
    public interface IPCB_SplitPlaneRegion
    {
        IPCB_SplitPlane GetState_SplitPlane();
    }
}
