// Stand-in for the host's interop interface RT_PCB.IPCB_WireLoop.
namespace RT_PCB
{
    public interface IPCB_WireLoop
    {
    }
}
