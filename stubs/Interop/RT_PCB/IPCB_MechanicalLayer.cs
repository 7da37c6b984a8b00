// Stand-in for the host's interop interface RT_PCB.IPCB_MechanicalLayer.
namespace RT_PCB
{
    public interface IPCB_MechanicalLayer : IPCB_LayerObject
    {
        bool GetState_MechLayerEnabled();
        void SetState_MechLayerEnabled(bool enabled);
        TMechanicalLayerKind GetState_Kind();
    }
}
