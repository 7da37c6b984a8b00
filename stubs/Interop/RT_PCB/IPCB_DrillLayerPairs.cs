// Stand-in for the host's interop interface RT_PCB.IPCB_DrillLayerPairs.
namespace RT_PCB
{
    public interface IPCB_DrillLayerPairs
    {
        bool GetState_Inverted();
    }
}
