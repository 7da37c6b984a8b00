// Stand-in for the host's interop interface RT_PCB.IPCB_LayerIterator.
namespace RT_PCB
{
    public interface IPCB_LayerIterator
    {
        bool First();
        bool Next();
        PCB.IV7_Layer Layer();
        IPCB_LayerObject LayerObject();
    }
}
