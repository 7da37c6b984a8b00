/*
 * Gives the report text for a line style: solid, dashed, dotted and dash-dotted get their names
 * without the "e" prefix, and any other value falls back to the enum's own ToString.
 */
using Rt_Schematic;
using Melnotro.Comparison.Contracts;

namespace Melnotro.Comparison.Sch.Converters
{
    internal class SchLineStyleConverter : IValueConverter<TLineStyle>
    {
        string IValueConverter<TLineStyle>.ToString(TLineStyle value, IComparisonContext context)
        {
            switch (value)
            {
                case TLineStyle.eSolid:
                    return "Solid";
                case TLineStyle.eDashed:
                    return "Dashed";
                case TLineStyle.eDotted:
                    return "Dotted";
                case TLineStyle.eDashDotted:
                    return "DashDotted";
                default:
                    return value.ToString();
            }
        }
    }
}
