// Stand-in for the host's interop interface RT_PCB.IPCB_StackObject.
namespace RT_PCB
{
    public interface IPCB_StackObject
    {
        void InvalidateCache();
    }
}
