// Stand-in for the host's interop enum PCBInterfaces.TPanelMode: what the PCB navigator panel lists.
namespace PCBInterfaces
{
    public enum TPanelMode
    {
        ePanelModeComponents,
        ePanelModeNets,
        // The same modes under the names other callers use.
        PanelMode_Components = ePanelModeComponents,
        PanelMode_Nets = ePanelModeNets
    }
}
