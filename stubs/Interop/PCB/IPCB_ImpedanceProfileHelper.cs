// Stand-in for the host's interop helper PCB.IPCB_ImpedanceProfileHelper: calls on the interface it names.
using RT_PCB;

namespace PCB
{
    public static class IPCB_ImpedanceProfileHelper
    {
        public static IPCB_TraceImpedance GetTraceImpedanceForLayer(IPCB_ImpedanceProfile profile, IPCB_LayerStack substack, V7_LayerBase layer) => profile.GetTraceImpedanceForLayer(substack, layer.Layer);
    }
}
