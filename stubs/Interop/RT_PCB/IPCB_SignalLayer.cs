// Stand-in for the host's interop interface RT_PCB.IPCB_SignalLayer.
namespace RT_PCB
{
    public interface IPCB_SignalLayer : IPCB_LayerObject
    {
        int GetState_CopperThickness();
    }
}
