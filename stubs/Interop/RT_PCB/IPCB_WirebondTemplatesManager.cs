// Stand-in for the host's interop interface RT_PCB.IPCB_WirebondTemplatesManager.
namespace RT_PCB
{
    public interface IPCB_WirebondTemplatesManager
    {
        IPCB_WirebondTemplateFactory GetTemplateFactory();
    }
}
