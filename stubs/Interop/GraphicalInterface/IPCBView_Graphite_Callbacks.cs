// Stand-in for the host's interop interface GraphicalInterface.IPCBView_Graphite_Callbacks.
namespace GraphicalInterface
{
    public interface IPCBView_Graphite_Callbacks
    {
        void OnAssignGeometryColor2D(RT_PCB.IPCB_Primitive argGeometryPrimitive, out byte argR, out byte argG, out byte argB, out byte argOpacity, out bool argUseThisColor);
        void OnAssignNodeItemId(RT_PCB.IPCB_Primitive argNodeItemPrimitive, ref uint argNodeItemId);
    }
}
