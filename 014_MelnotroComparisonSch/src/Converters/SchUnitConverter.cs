/*
 * Turns a unit into display text by indexing Consts.cUnitStrings with the value; the context is
 * unused.
 */
using Melnotro.Comparison.Contracts;
using Rt_Schematic;

namespace Melnotro.Comparison.Sch.Converters
{
    internal class SchUnitConverter : IValueConverter<TUnit>
    {
        string IValueConverter<TUnit>.ToString(TUnit value, IComparisonContext context)
        {
            return Consts.cUnitStrings[value];
        }
    }
}
