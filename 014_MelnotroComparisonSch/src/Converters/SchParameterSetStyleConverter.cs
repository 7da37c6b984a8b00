/*
 * Gives the report text for a parameter set style: "Large" and "Tiny" for the two listed styles,
 * and the enum's own ToString for any other value.
 */
using Rt_Schematic;
using Melnotro.Comparison.Contracts;

namespace Melnotro.Comparison.Sch.Converters
{
    internal class SchParameterSetStyleConverter : IValueConverter<TParameterSetStyle>
    {
        string IValueConverter<TParameterSetStyle>.ToString(TParameterSetStyle value, IComparisonContext context)
        {
            switch (value)
            {
                case TParameterSetStyle.eLarge:
                    return "Large";
                case TParameterSetStyle.eTiny:
                    return "Tiny";
                default:
                    return value.ToString();
            }
        }
    }
}
