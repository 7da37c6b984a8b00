// Stand-in for the host's interop interface RT_PCB.IPCB_Canceler.
namespace RT_PCB
{
    public interface IPCB_Canceler
    {
        bool IsCancelled();
    }
}
