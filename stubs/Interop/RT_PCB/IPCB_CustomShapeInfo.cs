// Stand-in for the host's interop interface RT_PCB.IPCB_CustomShapeInfo.
namespace RT_PCB
{
    public interface IPCB_CustomShapeInfo
    {
        IPCB_CustomShapeParameters GetState_CustomShapeParameters();
    }
}
