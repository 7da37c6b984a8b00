/*
 * Maps each drill table column type to a readable label for display, and falls back to the enum
 * member's own name for any type not in the table. The lookup is a static dictionary that is built
 * once and only read after that.
 */
using System.Collections.Generic;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{
    public static class DrillTableColumnTypeExtension
    {
        /// <summary>
        /// Keys must be unique, because a duplicate key in this initializer would make the type
        /// initializer throw, so each column type may appear only once.
        /// </summary>
        private static readonly Dictionary<RT_PCB.TDrillTableColumnType, string> DisplayNames =
            new Dictionary<RT_PCB.TDrillTableColumnType, string>
            {
                { RT_PCB.TDrillTableColumnType.DrillTableColSymbol, "Symbol" },
                { RT_PCB.TDrillTableColumnType.DrillTableColCount, "Count" },
                { RT_PCB.TDrillTableColumnType.DrillTableColHoleSize, "Hole Size" },
                { RT_PCB.TDrillTableColumnType.DrillTableColHoleLength, "Hole Length" },
                { RT_PCB.TDrillTableColumnType.DrillTableColRoutedPathLength, "Routed Path Length" },
                { RT_PCB.TDrillTableColumnType.DrillTableColPlated, "Plated" },
                { RT_PCB.TDrillTableColumnType.DrillTableColHoleType, "Hole Type" },
                { RT_PCB.TDrillTableColumnType.DrillTableColCustom, "Custom" },
                { RT_PCB.TDrillTableColumnType.DrillTableColDrillLayerPair, "Drill Layer Pair" },
                { RT_PCB.TDrillTableColumnType.DrillTableColIsPadOrVia, "Via/Pad" },
                { RT_PCB.TDrillTableColumnType.DrillTableColPadShape, "Pad Shape" },
                { RT_PCB.TDrillTableColumnType.DrillTableColTemplate, "Template" },
                { RT_PCB.TDrillTableColumnType.DrillTableColDescription, "Description" },
                { RT_PCB.TDrillTableColumnType.DrillTableColHoleTolerance, "Hole Tolerance" },
                { RT_PCB.TDrillTableColumnType.DrillTableColHoleTolerancePositive, "Hole Tolerance (+)" },
                { RT_PCB.TDrillTableColumnType.DrillTableColHoleToleranceNegative, "Hole Tolerance (-)" }
            };

        public static string GetDisplayName(this RT_PCB.TDrillTableColumnType value)
        {
            // TryGetValue avoids an exception for unmapped values. A column type missing from the
            // table, or an undefined integer cast to the enum, yields value.ToString(): the member
            // name, or the number for an undefined value.
            return DisplayNames.TryGetValue(value, out var name) ? name : value.ToString();
        }
    }
}
