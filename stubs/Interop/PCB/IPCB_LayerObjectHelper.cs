// Stand-in for the host's interop helper PCB.IPCB_LayerObjectHelper: calls on the interface it names.
using RT_PCB;

namespace PCB
{
    public static class IPCB_LayerObjectHelper
    {
        public static Basic.TV7_Layer V7_LayerID(IPCB_LayerObject layer) => layer.V7_LayerID();
        public static TV6_Layer V6_LayerID(IPCB_LayerObject layer) => layer.V6_LayerID();
    }
}
