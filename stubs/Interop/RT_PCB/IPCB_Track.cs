// Stand-in for the host's interop interface RT_PCB.IPCB_Track.
namespace RT_PCB
{
    public interface IPCB_Track : IPCB_Primitive
    {
        int GetState_Width();
        int GetState_X1();
        int GetState_Y1();
        int GetState_X2();
        int GetState_Y2();
        void SetState_X1(int value);
        void SetState_Y1(int value);
        void SetState_X2(int value);
        void SetState_Y2(int value);
        void SetState_Width(int value);
        void MoveByXY(int dx, int dy);
        void MoveToXY(int x, int y);
        int GetState_Length();
        void SetState_Length(int value);
    }
}
