// Stand-in for the host's interop helper PCB.IPCB_LayerStackBaseHelper: calls on the interface it names.
using RT_PCB;

namespace PCB
{
    public static class IPCB_LayerStackBaseHelper
    {
        public static IPCB_LayerObjectIterator Iterator(IPCB_LayerStack stack) => stack.Iterator();
        public static IPCB_LayerObjectIterator Iterator(IPCB_LayerStackBase stack) => stack.Iterator();
    }
}
