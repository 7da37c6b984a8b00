// Stand-in for the host's interop interface RT_PCB.IPCB_RadialDimension.
namespace RT_PCB
{
    public interface IPCB_RadialDimension : IPCB_Dimension
    {
        double GetState_AngleStep();
        void SetState_AngleStep(double value);
    }
}
