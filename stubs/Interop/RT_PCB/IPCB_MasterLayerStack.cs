// Stand-in for the host's interop interface RT_PCB.IPCB_MasterLayerStack.
namespace RT_PCB
{
    public interface IPCB_MasterLayerStack : IPCB_LayerStackBase
    {
        IPCB_LayerStack GetState_Substacks(int index);
        int SubstackCount();
        int Count(TLayerClassID layerClass);
        int StateID();
    }
}
