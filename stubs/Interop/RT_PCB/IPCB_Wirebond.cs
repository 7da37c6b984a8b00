// Stand-in for the host's interop interface RT_PCB.IPCB_Wirebond.
namespace RT_PCB
{
    public interface IPCB_Wirebond : IPCB_Track
    {
        int GetState_Length3D();
        IPCB_WirebondTemplate GetState_WirebondTemplate();
        void SetState_WirebondTemplate(IPCB_WirebondTemplate value);
        IPCB_ComponentBody GetState_WireBody();
    }
}
