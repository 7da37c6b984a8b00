// Stand-in for the host's interop helper PCB.IPCB_MasterLayerStackHelper: calls on the interface it names.
using RT_PCB;

namespace PCB
{
    public static class IPCB_MasterLayerStackHelper
    {
        public static IPCB_LayerStack GetState_Substacks(IPCB_MasterLayerStack stack, int index) => stack.GetState_Substacks(index);
    }
}
