// Stand-in for the host's interop helper PCB.IPCB_LayerIteratorHelper: calls on the interface it names.
using RT_PCB;

namespace PCB
{
    public static class IPCB_LayerIteratorHelper
    {
        public static void AddFilter_ElectricalLayers(IPCB_LayerObjectIterator iterator) => iterator.AddFilter_ElectricalLayers();
        public static IV7_Layer Layer(IPCB_LayerIterator iterator) => iterator.Layer();
    }
}
