/*
 * Maps sheet size styles to the short labels shown in comparison results by removing the SST_
 * prefix, for example SST_A4 becomes A4 and SST_OrcadC becomes OrcadC.
 */
using Melnotro.Comparison.Contracts;
using Rt_Schematic;

namespace Melnotro.Comparison.Sch.Converters
{
    internal class SchSheetStyleConverter : IValueConverter<TSheetStyle>
    {
        string IValueConverter<TSheetStyle>.ToString(TSheetStyle value, IComparisonContext context)
        {
            switch (value)
            {
                case TSheetStyle.SST_A4:
                    return "A4";
                case TSheetStyle.SST_A3:
                    return "A3";
                case TSheetStyle.SST_A2:
                    return "A2";
                case TSheetStyle.SST_A1:
                    return "A1";
                case TSheetStyle.SST_A0:
                    return "A0";
                // The single-letter members SST_A through SST_E map to A through E, distinct from
                // the A4 to A0 labels above.
                case TSheetStyle.SST_A:
                    return "A";
                case TSheetStyle.SST_B:
                    return "B";
                case TSheetStyle.SST_C:
                    return "C";
                case TSheetStyle.SST_D:
                    return "D";
                case TSheetStyle.SST_E:
                    return "E";
                case TSheetStyle.SST_Letter:
                    return "Letter";
                case TSheetStyle.SST_Legal:
                    return "Legal";
                case TSheetStyle.SST_Tabloid:
                    return "Tabloid";
                case TSheetStyle.SST_OrcadA:
                    return "OrcadA";
                case TSheetStyle.SST_OrcadB:
                    return "OrcadB";
                case TSheetStyle.SST_OrcadC:
                    return "OrcadC";
                case TSheetStyle.SST_OrcadD:
                    return "OrcadD";
                case TSheetStyle.SST_OrcadE:
                    return "OrcadE";
                // Any style outside the listed eighteen falls back to the enum's ToString, which
                // gives the member name or, for an unnamed value, its number.
                default:
                    return value.ToString();
            }
        }
    }
}
