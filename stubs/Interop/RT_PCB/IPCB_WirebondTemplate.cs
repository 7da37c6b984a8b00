// Stand-in for the host's interop interface RT_PCB.IPCB_WirebondTemplate.
namespace RT_PCB
{
    public interface IPCB_WirebondTemplate
    {
        IPCB_WireLoop GetState_WireLoop();
        TWirebondConnectStyle GetState_StartStyle();
        TWirebondConnectStyle GetState_EndStyle();
        string GetState_Name();
    }
}
