// Stand-in for the host's interop interface RT_PCB.IPCB_ViaTemplate.
namespace RT_PCB
{
    public interface IPCB_ViaTemplate : IPCB_PadViaTemplate
    {
    }
}
