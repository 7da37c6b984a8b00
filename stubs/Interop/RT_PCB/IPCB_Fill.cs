// Stand-in for the host's interop interface RT_PCB.IPCB_Fill.
namespace RT_PCB
{
    public interface IPCB_Fill : IPCB_Primitive
    {
        int GetState_LocationX();
        int GetState_LocationY();
        int GetState_Width();
        int GetState_Length();
        double GetState_Rotation();
        void SetState_XLocation1(int value);
        void SetState_YLocation1(int value);
        void SetState_XLocation2(int value);
        void SetState_YLocation2(int value);
        void SetState_LocationX(int value);
        void SetState_LocationY(int value);
        void SetState_Width(int value);
        void SetState_Length(int value);
        void SetState_Rotation(double value);
    }
}
