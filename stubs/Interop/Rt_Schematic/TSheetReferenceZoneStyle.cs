// Stand-in for the host's interop enum Rt_Schematic.TSheetReferenceZoneStyle.
namespace Rt_Schematic
{
    public enum TSheetReferenceZoneStyle
    {
        RZS_ASME,
        RZS_Default,
        srsDefault = RZS_Default,
        rzsBottomRight,
        rzsUpperLeft,
        eReferenceZoneReversed = RZS_ASME
    }
}
