/*
 * Formats an angle in invariant culture with at most two decimals plus "deg"; for example, 45.678
 * becomes 45.68deg.
 */
using System.Globalization;
using Melnotro.Comparison.Pcb.Context;

namespace Melnotro.Comparison.Pcb.Converters
{
    class PcbAngleConverter : PcbValueConverter<double>
    {
        public override string ToString(double value, IPcbComparisonContext context)
        {
            return value.ToString("0.##", CultureInfo.InvariantCulture) + "deg";
        }
    }
}
