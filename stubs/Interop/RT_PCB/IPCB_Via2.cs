// Stand-in for the host's interop interface RT_PCB.IPCB_Via2.
namespace RT_PCB
{
    public interface IPCB_Via2 : IPCB_Via
    {
        bool IsCounterHole();
        IPCB_DrillLayerPair FindDrillLayerPair();
        double GetState_Delay();
    }
}
