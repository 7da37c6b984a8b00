/*
 * Turns an arrow kind value into its display text by looking the value up in a shared table of
 * arrow kind strings.
 */
using Rt_Schematic;
using Melnotro.Comparison.Contracts;

namespace Melnotro.Comparison.Sch.Converters
{
    internal class SchArrowKindConverter : IValueConverter<TArrowKind>
    {
        string IValueConverter<TArrowKind>.ToString(TArrowKind value, IComparisonContext context)
        {
            return Consts.cArrowKindStrings[value];
        }
    }
}
