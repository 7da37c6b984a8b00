// Stand-in for the host's interop interface RT_PCB.IPCB_AreaCalculationBoard.
namespace RT_PCB
{
    public interface IPCB_AreaCalculationBoard
    {
        double GetState_ComponentsArea();
        double GetState_Density();
    }
}
