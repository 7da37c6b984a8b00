/*
 * Formats a size with the same Helper.ToCoordStr call as PcbCoordConverter, so equal values give
 * equal text in the context's length unit.
 */
using Melnotro.Comparison.Contracts;
using Melnotro.Comparison.Pcb.Context;

namespace Melnotro.Comparison.Pcb.Converters
{
    class PcbSizeConverter : PcbValueConverter<int>
    {
        public override string ToString(int value, IPcbComparisonContext context)
        {
            return Helper.ToCoordStr(value, context.LengthUnit);
        }
    }
}
