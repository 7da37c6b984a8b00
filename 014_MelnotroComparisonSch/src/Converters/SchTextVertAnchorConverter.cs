/*
 * Turns a vertical text anchor into text by indexing Consts.cTextVertAnchorStrings with the value;
 * the context is ignored.
 */
using Melnotro.Comparison.Contracts;
using Rt_Schematic;

namespace Melnotro.Comparison.Sch.Converters
{
    internal class SchTextVertAnchorConverter : IValueConverter<TTextVertAnchor>
    {
        string IValueConverter<TTextVertAnchor>.ToString(TTextVertAnchor value, IComparisonContext context)
        {
            return Consts.cTextVertAnchorStrings[value];
        }
    }
}
