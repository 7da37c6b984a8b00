/*
 * Turns a pin's electrical type into its display text by looking the value up in a shared table of
 * electrical type strings.
 */
using Melnotro.Comparison.Contracts;
using Rt_Schematic;

namespace Melnotro.Comparison.Sch.Converters
{
    internal class SchPinElectricalConverter : IValueConverter<TPinElectrical>
    {
        string IValueConverter<TPinElectrical>.ToString(TPinElectrical value, IComparisonContext context)
        {
            return Consts.ElectricalStrings[value];
        }
    }
}
