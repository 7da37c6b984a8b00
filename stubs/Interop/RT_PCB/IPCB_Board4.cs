// Stand-in for the host's interop interface RT_PCB.IPCB_Board4.
namespace RT_PCB
{
    public interface IPCB_Board4
    {
        bool BoardIsFullyLoaded();
    }
}
