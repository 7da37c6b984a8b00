// Stand-in for the host's interop enum Rt_Schematic.TSheetOrientation.
namespace Rt_Schematic
{
    public enum TSheetOrientation
    {
        ST_Landscape,
        ST_Portrait,
        ePortrait,
        eHorizontal,
        ORIENTATION_LANDSCAPE,
        sorPortrait = ST_Portrait,
        tso_Landscape = ST_Landscape,
        tso_Portrait = ST_Portrait
    }
}
