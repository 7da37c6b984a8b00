// Stand-in for the host's interop interface RT_PCB.IPCB_MasterLayerStack2.
namespace RT_PCB
{
    public interface IPCB_MasterLayerStack2 : IPCB_MasterLayerStack
    {
        IPCB_LayerIterator Iterator();
        IPCB_LayerObject CreateLayer(Basic.TV7_Layer layer);
        IPCB_MechanicalLayer GetMechanicalLayer(int index);
        int GetImpedanceProfileCount();
        IPCB_ImpedanceProfile GetImpedanceProfileByIndex(int index);
    }
}
