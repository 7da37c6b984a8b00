// Stand-in for the host's interop interface RT_PCB.IPCB_Sheet.
namespace RT_PCB
{
    public interface IPCB_Sheet
    {
    }
}
