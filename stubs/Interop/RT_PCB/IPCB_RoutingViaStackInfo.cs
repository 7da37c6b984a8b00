// Stand-in for the host's interop interface RT_PCB.IPCB_RoutingViaStackInfo.
namespace RT_PCB
{
    public interface IPCB_RoutingViaStackInfo
    {
        int GetState_ViaDataCount();
        IPCB_ViaRoutingDataInfo GetState_ViaDataInfo(int index);
    }
}
