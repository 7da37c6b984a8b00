// Stand-in for the host's interop interface RT_PCB.IPCB_ViaStitchingOptions2.
namespace RT_PCB
{
    public interface IPCB_ViaStitchingOptions2
    {
        IPCB_Via GetState_TemplateVia();
    }
}
