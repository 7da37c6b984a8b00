// Stand-in for the host's interop interface RT_PCB.IPCB_RegionShape_Utils.
namespace RT_PCB
{
    public interface IPCB_RegionShape_Utils
    {
        IPCB_CoordPointPairList GetSmallSegments(int maxLength);
    }
}
