/*
 * Gives the report text for a horizontal alignment: centre, left and right get short names, and
 * any other value falls back to the enum's own ToString.
 */
using Rt_Schematic;
using Melnotro.Comparison.Contracts;

namespace Melnotro.Comparison.Sch.Converters
{
    internal class SchHorizontalAlignConverter : IValueConverter<THorizontalAlign>
    {
        string IValueConverter<THorizontalAlign>.ToString(THorizontalAlign value, IComparisonContext context)
        {
            switch (value)
            {
                // The text uses the spelling "Centre", not the member's "Center", so it does not
                // match the enum name.
                case THorizontalAlign.eHA_Center:
                    return "Centre";
                case THorizontalAlign.eHA_Left:
                    return "Left";
                case THorizontalAlign.eHA_Right:
                    return "Right";
                default:
                    return value.ToString();
            }
        }
    }
}
