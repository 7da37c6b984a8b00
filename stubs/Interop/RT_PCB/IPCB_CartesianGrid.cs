// Stand-in for the host's interop interface RT_PCB.IPCB_CartesianGrid.
namespace RT_PCB
{
    public interface IPCB_CartesianGrid : IPCB_PlacementGrid
    {
    }
}
