// Stand-in for the host's interop interface RT_PCB.IPCB_ViaManager.
namespace RT_PCB
{
    public interface IPCB_ViaManager
    {
        TViaType GetViaType(IPCB_Via via);
    }
}
