// Stand-in for the host's interop interface RT_PCB.IPCB_ImpedanceProfile.
namespace RT_PCB
{
    public interface IPCB_ImpedanceProfile
    {
        IPCB_TraceImpedance GetTraceImpedanceForLayer(IPCB_LayerStack substack, Basic.TV7_Layer layer);
    }
}
