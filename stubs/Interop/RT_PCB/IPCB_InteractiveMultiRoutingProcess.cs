// Stand-in for the host's interop interface RT_PCB.IPCB_InteractiveMultiRoutingProcess.
namespace RT_PCB
{
    public interface IPCB_InteractiveMultiRoutingProcess : IPCB_CustomInteractiveRoutingProcess
    {
        IPCB_MaxMinWidthConstraint GetState_WidthRule();
        int GetState_BusSpacing();
        void SetState_BusSpacing(int value);
        int GetState_GetMinClearanceFromRule();
        IPCB_NetList GetState_NetList();
        void EditMaxMinWidthRule();
    }
}
