// Stand-in for the host's interop interface RT_PCB.IPCB_BaselineDimension.
namespace RT_PCB
{
    public interface IPCB_BaselineDimension : IPCB_Dimension
    {
        double GetState_Angle();
        void SetState_Angle(double value);
    }
}
