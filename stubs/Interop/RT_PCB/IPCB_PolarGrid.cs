// Stand-in for the host's interop interface RT_PCB.IPCB_PolarGrid.
namespace RT_PCB
{
    public interface IPCB_PolarGrid : IPCB_PlacementGrid
    {
        double CoordToAngle(int x, int y);
        int CoordToRadius(int x, int y);
        void AngleRadiusToCoord(double angle, int radius, out int x, out int y);
    }
}
