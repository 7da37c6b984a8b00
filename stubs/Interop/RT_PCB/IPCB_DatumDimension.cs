// Stand-in for the host's interop interface RT_PCB.IPCB_DatumDimension.
namespace RT_PCB
{
    public interface IPCB_DatumDimension : IPCB_Dimension
    {
        double GetState_Angle();
        void SetState_Angle(double value);
    }
}
