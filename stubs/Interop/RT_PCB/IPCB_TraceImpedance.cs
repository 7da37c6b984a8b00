// Stand-in for the host's interop interface RT_PCB.IPCB_TraceImpedance.
namespace RT_PCB
{
    public interface IPCB_TraceImpedance
    {
        double GetState_EtchFactor();
    }
}
