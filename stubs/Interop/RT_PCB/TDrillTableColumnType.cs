// Stand-in for the host's interop enum RT_PCB.TDrillTableColumnType.
namespace RT_PCB
{
    public enum TDrillTableColumnType
    {
        DrillTableColCount,
        DrillTableColCustom,
        DrillTableColDescription,
        DrillTableColDrillLayerPair,
        DrillTableColHoleLength,
        DrillTableColHoleSize,
        DrillTableColHoleTolerance,
        DrillTableColHoleToleranceNegative,
        DrillTableColHoleTolerancePositive,
        DrillTableColHoleType,
        DrillTableColIsPadOrVia,
        DrillTableColPadShape,
        DrillTableColPlated,
        DrillTableColRoutedPathLength,
        DrillTableColSymbol,
        DrillTableColTemplate,
        eDrillTableColumnType_Blank
    }
}
