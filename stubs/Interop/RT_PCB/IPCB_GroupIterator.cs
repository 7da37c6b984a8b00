// Stand-in for the host's interop interface RT_PCB.IPCB_GroupIterator.
namespace RT_PCB
{
    public interface IPCB_GroupIterator : IPCB_AbstractIterator
    {
    }
}
