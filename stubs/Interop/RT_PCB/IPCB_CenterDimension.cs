// Stand-in for the host's interop interface RT_PCB.IPCB_CenterDimension.
namespace RT_PCB
{
    public interface IPCB_CenterDimension : IPCB_Dimension
    {
        double GetState_Angle();
        void SetState_Angle(double value);
        int GetState_Size();
        void SetState_Size(int value);
    }
}
