/*
 * Maps port IO direction to a plain word such as Input or Bidirectional, dropping the P_ prefix;
 * any other value falls back to the enum's ToString, so the converter never returns null for it.
 */
using Melnotro.Comparison.Contracts;
using Rt_Schematic;

namespace Melnotro.Comparison.Sch.Converters
{
    internal class SchPortIOConverter : IValueConverter<TPortIO>
    {
        string IValueConverter<TPortIO>.ToString(TPortIO value, IComparisonContext context)
        {
            switch (value)
            {
                case TPortIO.P_Unspecified:
                    return "Unspecified";
                case TPortIO.P_Output:
                    return "Output";
                case TPortIO.P_Input:
                    return "Input";
                case TPortIO.P_Bidirectional:
                    return "Bidirectional";
                default:
                    return value.ToString();
            }
        }
    }
}
