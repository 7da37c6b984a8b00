// Stand-in for the host's interop helper PCB.LayerSetUtils: layer sets for iterator filters; the stand-in set is one host object.
using RT_PCB;

namespace PCB
{
    public static class LayerSetUtils
    {
        public static IPCB_LayerSet AllLayers() => Interop.HostObject.Create<IPCB_LayerSet>();
    }
}
