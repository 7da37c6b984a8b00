// Stand-in for the host's interop interface RT_PCB.IPCB_RegionShape.
namespace RT_PCB
{
    public interface IPCB_RegionShape
    {
        int GetState_ShapeSegmentCount();
    }
}
