// Stand-in for the host's interop interface RT_PCB.IPCB_CapabilitiesFactory.
namespace RT_PCB
{
    public interface IPCB_CapabilitiesFactory
    {
        RT_CommonInterfaces.IStrings GetSupportedTextureFileFormats();
    }
}
