/*
 * Turns a parameter type value into its display text by looking the value up in a shared table of
 * parameter type strings.
 */
using Rt_Schematic;
using Melnotro.Comparison.Contracts;

namespace Melnotro.Comparison.Sch.Converters
{
    internal class SchParameterTypeConverter : IValueConverter<TParameterType>
    {
        string IValueConverter<TParameterType>.ToString(TParameterType value, IComparisonContext context)
        {
            return Consts.cParameterTypeStrings[value];
        }
    }
}
