// Stand-in for the host's interop enum Rt_Schematic.TSheetDocumentBorderStyle.
namespace Rt_Schematic
{
    public enum TSheetDocumentBorderStyle
    {
        ST_Ansi,
        ST_Standard,
        eBorder,
        BORDERSTYLE_NONE,
        sdbsDefault = ST_Standard,
        dbsANSI = ST_Ansi,
        dbsStandard = ST_Standard,
        eAnsiBorder = ST_Ansi
    }
}
