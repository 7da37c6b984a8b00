// Stand-in for the host's interop interface RT_PCB.IPCB_InteractiveDiffPairRoutingProcess.
namespace RT_PCB
{
    public interface IPCB_InteractiveDiffPairRoutingProcess : IPCB_CustomInteractiveRoutingProcess
    {
        IPCB_DifferentialPairsRoutingRule GetState_DiffPairRule();
        IPCB_DifferentialPair GetState_DifferentialPair();
        TRoutingDiffPairGapMode GetState_GapMode();
        bool GetState_ShowLengthGauge();
        void SetState_GapMode(TRoutingDiffPairGapMode value);
        void SetState_ShowLengthGauge(bool value);
        bool ProjectAvailableForPinSwap(out string errorMessage);
    }
}
