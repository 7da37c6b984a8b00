/*
 * Turns a horizontal text anchor into text by indexing Consts.cTextHorzAnchorStrings with the
 * value; the context is ignored.
 */
using Melnotro.Comparison.Contracts;
using Rt_Schematic;

namespace Melnotro.Comparison.Sch.Converters
{
    internal class SchTextHorzAnchorConverter : IValueConverter<TTextHorzAnchor>
    {
        string IValueConverter<TTextHorzAnchor>.ToString(TTextHorzAnchor value, IComparisonContext context)
        {
            return Consts.cTextHorzAnchorStrings[value];
        }
    }
}
