/*
 * Maps each of the nine text justifications, three vertical rows by three horizontal positions, to
 * its member name as display text.
 */
using Melnotro.Comparison.Contracts;
using Rt_Schematic;

namespace Melnotro.Comparison.Sch.Converters
{
    internal class SchTextJustificationConverter : IValueConverter<TTextJustification>
    {
        string IValueConverter<TTextJustification>.ToString(TTextJustification value, IComparisonContext context)
        {
            switch (value)
            {
                case TTextJustification.BottomLeft:
                    return "BottomLeft";
                case TTextJustification.BottomCenter:
                    return "BottomCenter";
                case TTextJustification.BottomRight:
                    return "BottomRight";
                case TTextJustification.CenterLeft:
                    return "CenterLeft";
                // The middle cell is plain Center, not CenterCenter.
                case TTextJustification.Center:
                    return "Center";
                case TTextJustification.CenterRight:
                    return "CenterRight";
                case TTextJustification.TopLeft:
                    return "TopLeft";
                case TTextJustification.TopCenter:
                    return "TopCenter";
                case TTextJustification.TopRight:
                    return "TopRight";
                // Values outside the nine fall back to the enum's ToString, which yields the
                // member name or, for an unnamed value, its number.
                default:
                    return value.ToString();
            }
        }
    }
}
