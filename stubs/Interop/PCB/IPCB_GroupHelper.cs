// Stand-in for the host's interop helper PCB.IPCB_GroupHelper: calls on the interface it names.
using RT_PCB;

namespace PCB
{
    public static class IPCB_GroupHelper
    {
        public static IPCB_GroupIterator GroupIterator_Create(IPCB_Group group) => group.GroupIterator_Create();
        public static void GroupIterator_Destroy(IPCB_Group group, ref IPCB_GroupIterator iterator) => group.GroupIterator_Destroy(ref iterator);
    }
}
