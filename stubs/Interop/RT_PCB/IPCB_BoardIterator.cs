// Stand-in for the host's interop interface RT_PCB.IPCB_BoardIterator.
namespace RT_PCB
{
    public interface IPCB_BoardIterator : IPCB_AbstractIterator
    {
        void AddFilter_IPCB_LayerSet(IPCB_LayerSet layerSet);
        void AddFilter_Method(TIterationMethod method);
        void AddFilter_LayerSet(IPCB_LayerSet layerSet);
        void AddFilter_LayerSet(ref TV6_LayerSet layerSet);
    }
}
