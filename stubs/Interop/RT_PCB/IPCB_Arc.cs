// Stand-in for the host's interop interface RT_PCB.IPCB_Arc.
namespace RT_PCB
{
    public interface IPCB_Arc : IPCB_Primitive
    {
        int GetState_CenterX();
        int GetState_CenterY();
        int GetState_Radius();
        double GetState_StartAngle();
        double GetState_EndAngle();
        int GetState_LineWidth();
        int GetState_StartX();
        int GetState_StartY();
        int GetState_EndX();
        int GetState_EndY();
        void SetState_XCenter(int value);
        void SetState_YCenter(int value);
        void SetState_Radius(int value);
        void SetState_StartAngle(double value);
        void SetState_EndAngle(double value);
        void SetState_LineWidth(int value);
        void SetState_CenterX(int value);
        void SetState_CenterY(int value);
    }
}
