// Stand-in for the host's interop interface RT_PCB.IPCB_AreaCalculation.
namespace RT_PCB
{
    public interface IPCB_AreaCalculation
    {
        double GetState_Area();
        void SetState_Area(double value);
    }
}
