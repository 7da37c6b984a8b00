// Stand-in for the host's interop interface RT_PCB.IPCB_LayerSet.
namespace RT_PCB
{
    public interface IPCB_LayerSet
    {
    }
}
