// Stand-in for the host's interop enum RT_PCB.TAdditionalColorType.
namespace RT_PCB
{
    public enum TAdditionalColorType
    {
        eHighlightColor,
        eRouteGuideColor,
        eBoardLineColor,
        eBoardAreaColor,
        eSheetLineColor,
        eSheetAreaColor,
        eWorkspaceColor1,
        eWorkspaceColor2,
        eFirstDimensionLine,
        eSecondDimensionLine,
        eAreaRectangleSelection,
        eTouchRectangleSelection,
        eWaivedDRCErrorMarkers,
        eWaivedViolationMarkers
    }
}
