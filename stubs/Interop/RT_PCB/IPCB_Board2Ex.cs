// Stand-in for the host's interop interface RT_PCB.IPCB_Board2Ex.
namespace RT_PCB
{
    public interface IPCB_Board2Ex
    {
        IPCB_WirebondTemplatesManager GetWirebondTemplatesManager();
    }
}
