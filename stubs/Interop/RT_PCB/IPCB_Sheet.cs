// Stand-in for the host's interop interface RT_PCB.IPCB_Sheet.
namespace RT_PCB
{
    public interface IPCB_Sheet
    {
        bool GetState_LockSheet();
        void SetState_LockSheet(bool value);
        int GetState_SheetHeight();
        void SetState_SheetHeight(int value);
        int GetState_SheetWidth();
        void SetState_SheetWidth(int value);
        int GetState_SheetX();
        void SetState_SheetX(int value);
        int GetState_SheetY();
        void SetState_SheetY(int value);
    }
}
