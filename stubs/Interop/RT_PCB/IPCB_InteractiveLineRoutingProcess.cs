// Stand-in for the host's interop interface RT_PCB.IPCB_InteractiveLineRoutingProcess.
namespace RT_PCB
{
    public interface IPCB_InteractiveLineRoutingProcess : IPCB_InteractiveProcess
    {
        Basic.TV7_Layer GetState_CurrentLayer();
        int GetState_LineWidth();
        bool GetState_PlacingKeepOuts();
        void SetState_CurrentLayer(Basic.TV7_Layer value);
        void SetState_LineWidth(int value);
    }
}
