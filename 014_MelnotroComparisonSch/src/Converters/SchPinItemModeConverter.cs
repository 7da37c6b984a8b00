/*
 * Turns a pin item mode into display text by indexing the Consts.PinItemModeStrings table with the
 * value; the context is ignored.
 */
using Melnotro.Comparison.Contracts;
using Rt_Schematic;

namespace Melnotro.Comparison.Sch.Converters
{
    internal class SchPinItemModeConverter : IValueConverter<TPinItemMode>
    {
        string IValueConverter<TPinItemMode>.ToString(TPinItemMode value, IComparisonContext context)
        {
            return Consts.PinItemModeStrings[value];
        }
    }
}
