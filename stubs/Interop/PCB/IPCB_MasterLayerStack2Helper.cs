// Stand-in for the host's interop helper PCB.IPCB_MasterLayerStack2Helper: calls on the interface it names.
using RT_PCB;

namespace PCB
{
    public static class IPCB_MasterLayerStack2Helper
    {
        public static IPCB_ImpedanceProfile GetImpedanceProfileByIndex(IPCB_MasterLayerStack2 stack, int index) => stack.GetImpedanceProfileByIndex(index);
    }
}
