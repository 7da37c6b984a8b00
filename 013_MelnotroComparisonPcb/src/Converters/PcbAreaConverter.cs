/*
 * Formats an area through Helper.ToAreaStr in the length unit held by the PCB comparison context.
 */
using Melnotro.Comparison.Pcb.Context;

namespace Melnotro.Comparison.Pcb.Converters
{
    class PcbAreaConverter : PcbValueConverter<double>
    {
        public override string ToString(double value, IPcbComparisonContext context)
        {
            return Helper.ToAreaStr(value, context.LengthUnit);
        }
    }
}
