// Stand-in for the host's PcbDotNetHelpers.Factory: hands out the host's PCB helper objects, here host stand-ins.
namespace PcbDotNetHelpers
{
    public static class Factory
    {
        public static DimensionUtils.IPCB_DimensionUtils CreateDimensionUtils() => Interop.HostObject.Create<DimensionUtils.IPCB_DimensionUtils>();
    }
}
