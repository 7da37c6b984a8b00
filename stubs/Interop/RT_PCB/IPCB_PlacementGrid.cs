// Stand-in for the host's interop interface RT_PCB.IPCB_PlacementGrid.
namespace RT_PCB
{
    public interface IPCB_PlacementGrid
    {
        string GetProperty_NameW();
        TCoordPoint GetProperty_Origin();
        bool GetProperty_IsDefault();
        bool GetProperty_ComponentGrid();
    }
}
