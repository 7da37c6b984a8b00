// Stand-in for the host's interop interface RT_PCB.IPCB_SingleLayerMode: a layer stack of one copper side.
namespace RT_PCB
{
    public interface IPCB_SingleLayerMode : IPCB_LayerStack
    {
        TCopperSide GetState_CopperSide();
    }
}
