/*
 * Formats a point as X and Y, each converted in the context's length unit and joined by a comma
 * and space.
 */
using Melnotro.Comparison.Pcb.Context;

namespace Melnotro.Comparison.Pcb.Converters
{
    class PcbCoordPointConverter : PcbValueConverter<CoordPoint>
    {
        public override string ToString(CoordPoint value, IPcbComparisonContext context)
        {
            return Helper.ToCoordStr(value.X, context.LengthUnit) + ", " + Helper.ToCoordStr(value.Y, context.LengthUnit);
        }
    }
}
