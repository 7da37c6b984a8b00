/*
 * Names a size ZeroSize, Small, Medium or Large by stripping the ST_ prefix; other values fall
 * back to the enum's ToString, so the result is never null.
 */
using Melnotro.Comparison.Contracts;
using Rt_Schematic;

namespace Melnotro.Comparison.Sch.Converters
{
    internal class SchSizeConverter : IValueConverter<TSize>
    {
        string IValueConverter<TSize>.ToString(TSize value, IComparisonContext context)
        {
            switch (value)
            {
                case TSize.ST_ZeroSize:
                    return "ZeroSize";
                case TSize.ST_Small:
                    return "Small";
                case TSize.ST_Medium:
                    return "Medium";
                case TSize.ST_Large:
                    return "Large";
                default:
                    return value.ToString();
            }
        }
    }
}
