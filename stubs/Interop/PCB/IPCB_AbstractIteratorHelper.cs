// Stand-in for the host's interop helper PCB.IPCB_AbstractIteratorHelper: calls on the interface it names.
using RT_PCB;

namespace PCB
{
    public static class IPCB_AbstractIteratorHelper
    {
        public static void AddFilter_ObjectSet(IPCB_AbstractIterator iterator, TObjectSet objectSet) => iterator.AddFilter_ObjectSet(objectSet);
        public static IPCB_Primitive FirstPCBObject(IPCB_AbstractIterator iterator) => iterator.FirstPCBObject();
        public static IPCB_Primitive NextPCBObject(IPCB_AbstractIterator iterator) => iterator.NextPCBObject();
    }
}
