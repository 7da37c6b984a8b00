// Stand-in for the host's interop helper PCB.IPCB_LayerObjectIteratorHelper: calls on the interface it names.
using RT_PCB;

namespace PCB
{
    public static class IPCB_LayerObjectIteratorHelper
    {
        public static IPCB_LayerObject LayerObject(IPCB_LayerObjectIterator iterator) => iterator.LayerObject();
    }
}
