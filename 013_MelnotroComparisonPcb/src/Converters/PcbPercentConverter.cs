/*
 * Formats an integer as a percentage with no unit conversion; for example, 60 becomes 60%.
 */
using Melnotro.Comparison.Pcb.Context;

namespace Melnotro.Comparison.Pcb.Converters
{
    class PcbPercentConverter : PcbValueConverter<int>
    {
        public override string ToString(int value, IPcbComparisonContext context)
        {
            return string.Format("{0}%", value);
        }
    }
}
