// Stand-in for the host's interop interface RT_PCB.IPCB_OriginalDimension.
namespace RT_PCB
{
    public interface IPCB_OriginalDimension : IPCB_Dimension
    {
        int GetState_LineWidth();
        void SetState_LineWidth(int value);
        int GetState_Size();
        void SetState_Size(int value);
        TUnitStyle GetState_Style();
        void SetState_Style(TUnitStyle value);
        int GetState_TextWidth();
        void SetState_TextWidth(int value);
        int GetState_X1Location();
        void SetState_X1Location(int value);
        int GetState_XLocation();
        void SetState_XLocation(int value);
        int GetState_Y1Location();
        void SetState_Y1Location(int value);
        int GetState_YLocation();
        void SetState_YLocation(int value);
    }
}
