/*
 * Turns a bus text style value into its display text by looking the value up in a shared table of
 * bus text style strings.
 */
using Rt_Schematic;
using Melnotro.Comparison.Contracts;

namespace Melnotro.Comparison.Sch.Converters
{
    internal class SchBusTextStyleConverter : IValueConverter<TBusTextStyle>
    {
        string IValueConverter<TBusTextStyle>.ToString(TBusTextStyle value, IComparisonContext context)
        {
            return Consts.cBusTextStyleStrings[value];
        }
    }
}
