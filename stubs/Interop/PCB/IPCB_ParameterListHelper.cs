// Stand-in for the host's interop helper PCB.IPCB_ParameterListHelper: calls on the interface it names.
using RT_PCB;

namespace PCB
{
    public static class IPCB_ParameterListHelper
    {
        public static IPCB_Parameter GetByIndex(IPCB_ParameterList list, int index) => list.GetByIndex(index);
    }
}
