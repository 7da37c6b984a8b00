// Stand-in for the host's interop interface RT_PCB.IPCB_LayerIterator.
namespace RT_PCB
{
    public interface IPCB_LayerIterator
    {
        bool Next();
        IPCB_LayerObject LayerObject();
    }
}
