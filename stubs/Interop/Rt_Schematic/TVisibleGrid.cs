// Stand-in for the host's interop enum Rt_Schematic.TVisibleGrid.
namespace Rt_Schematic
{
    public enum TVisibleGrid
    {
        eVisGrid_Line,
        eVisGrid_Dot,
        eLineGrid = eVisGrid_Line
    }
}
