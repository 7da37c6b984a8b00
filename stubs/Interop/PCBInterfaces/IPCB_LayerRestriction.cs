// Stand-in for the host's interop interface PCBInterfaces.IPCB_LayerRestriction.
namespace PCBInterfaces
{
    public interface IPCB_LayerRestriction
    {
        System.Collections.Generic.IEnumerable<Basic.TV7_Layer> GetState_ForbiddenLayers();
    }
}
