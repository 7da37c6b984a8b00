// Stand-in for the host's interop interface RT_PCB.IPCB_LayerUtils.
namespace RT_PCB
{
    public interface IPCB_LayerUtils
    {
        bool IsSignalLayer(Basic.TV7_Layer layer);
    }
}
