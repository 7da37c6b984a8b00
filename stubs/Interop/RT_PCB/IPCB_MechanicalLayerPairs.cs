// Stand-in for the host's interop interface RT_PCB.IPCB_MechanicalLayerPairs.
namespace RT_PCB
{
    public interface IPCB_MechanicalLayerPairs
    {
        int Count();
        TMechanicalLayerPair GetState_LayerPair(int index);
        TMechanicalLayerPairKind GetState_LayerPairKind(int index);
        string GetState_LayerPairLayerStackID(int index);
    }
}
