// Stand-in for the host's interop interface RT_PCB.IPCB_GridManager.
namespace RT_PCB
{
    public interface IPCB_GridManager
    {
        IPCB_PlacementGrid FindApplicableGrid(IPCB_Primitive primitive);
    }
}
