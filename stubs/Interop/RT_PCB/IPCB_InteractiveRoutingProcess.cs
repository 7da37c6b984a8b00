// Stand-in for the host's interop interface RT_PCB.IPCB_InteractiveRoutingProcess.
namespace RT_PCB
{
    public interface IPCB_InteractiveRoutingProcess : IPCB_CustomInteractiveRoutingProcess
    {
        IPCB_MaxMinWidthConstraint GetState_WidthRule();
        IPCB_DifferentialPairsRoutingRule GetState_DiffPairRule();
        THuggingStyle GetState_HuggingStyle();
        double GetState_Impedance();
        double GetState_MinimumArcSize();
        double GetState_MiterSize();
        int GetState_PadEntryStability();
        bool GetState_ShowLengthGauge();
        void SetState_HuggingStyle(THuggingStyle value);
        void SetState_MinimumArcSize(double value);
        void SetState_MiterSize(double value);
        void SetState_PadEntryStability(int value);
        void SetState_ShowLengthGauge(bool value);
        bool ProjectAvailableForPinSwap(out string errorMessage);
        void EditMaxMinWidthRule();
    }
}
