// Stand-in for the host's interop interface RT_PCB.IPCB_Violation: a design rule violation marked on a board.
namespace RT_PCB
{
    public interface IPCB_Violation : IPCB_Primitive
    {
        IPCB_Rule GetState_Rule();
        string GetState_Description();
        bool GetState_Waived();
    }
}
