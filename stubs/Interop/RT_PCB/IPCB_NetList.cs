// Stand-in for the host's interop interface RT_PCB.IPCB_NetList: the nets a multi-routing process routes.
namespace RT_PCB
{
    public interface IPCB_NetList
    {
        int GetCount();
        IPCB_Net GetNetByIndex(int index);
    }
}
