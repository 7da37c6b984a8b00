// Stand-in for the host's interop interface RT_PCB.IPCB_PrimDelay.
namespace RT_PCB
{
    public interface IPCB_PrimDelay
    {
        double GetState_PropagationDelay();
        void SetState_PropagationDelay(double value);
    }
}
