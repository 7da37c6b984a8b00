// Stand-in for the host's interop interface RT_PCB.IPCB_WirebondTemplateFactory.
namespace RT_PCB
{
    public interface IPCB_WirebondTemplateFactory
    {
        object CreateWireLoopBuilder(TWirebondStandard standard);
        IPCB_WirebondTemplate CreateTemplate(string name, TWirebondConnectStyle startStyle, TWirebondConnectStyle endStyle, IPCB_WireLoop wireLoop);
    }
}
