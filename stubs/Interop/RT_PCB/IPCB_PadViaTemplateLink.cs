// Stand-in for the host's interop interface RT_PCB.IPCB_PadViaTemplateLink.
namespace RT_PCB
{
    public interface IPCB_PadViaTemplateLink
    {
        string GetState_TemplateID();
    }
}
