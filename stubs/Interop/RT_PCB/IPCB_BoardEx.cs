// Stand-in for the host's interop interface RT_PCB.IPCB_BoardEx.
namespace RT_PCB
{
    public interface IPCB_BoardEx : IPCB_Board
    {
        IPCB_ExpressionManager GetExpressionManager();
        bool GetState_SingleLayerMode();
        IPCB_ViaManager GetState_ViaManager();
        uint GetState_StateId();
    }
}
