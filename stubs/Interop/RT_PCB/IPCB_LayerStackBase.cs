// Stand-in for the host's interop interface RT_PCB.IPCB_LayerStackBase.
namespace RT_PCB
{
    public interface IPCB_LayerStackBase
    {
        IPCB_LayerObjectIterator Iterator();
        string Id();
    }
}
