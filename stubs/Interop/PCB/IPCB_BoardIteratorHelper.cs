// Stand-in for the host's interop helper PCB.IPCB_BoardIteratorHelper: calls on the interface it names.
using RT_PCB;

namespace PCB
{
    public static class IPCB_BoardIteratorHelper
    {
        public static void AddFilter_Method(IPCB_BoardIterator iterator, TIterationMethod method) => iterator.AddFilter_Method(method);
    }
}
