// Stand-in for the host's interop interface RT_PCB.IPCB_LayerStack_V7: the board's layer stack by V7 layer ids.
namespace RT_PCB
{
    public interface IPCB_LayerStack_V7
    {
        IPCB_LayerObject_V7 FirstLayer();
        IPCB_LayerObject_V7 NextLayer(IPCB_LayerObject_V7 layer);
        IPCB_LayerObject_V7 GetState_LayerObject_V7(Basic.TV7_Layer layer);
    }
}
