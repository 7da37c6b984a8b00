/*
 * Names a sheet orientation Landscape or Portrait by removing the ST_ prefix; unlisted values fall
 * back to the enum's ToString rather than failing.
 */
using Melnotro.Comparison.Contracts;
using Rt_Schematic;

namespace Melnotro.Comparison.Sch.Converters
{
    internal class SchSheetOrientationConverter : IValueConverter<TSheetOrientation>
    {
        string IValueConverter<TSheetOrientation>.ToString(TSheetOrientation value, IComparisonContext context)
        {
            switch (value)
            {
                case TSheetOrientation.ST_Landscape:
                    return "Landscape";
                case TSheetOrientation.ST_Portrait:
                    return "Portrait";
                default:
                    return value.ToString();
            }
        }
    }
}
