/*
 * Maps TShape values to display labels. The context argument is not used.
 */
using Melnotro.Comparison.Pcb.Context;

namespace Melnotro.Comparison.Pcb.Converters
{
    class PcbShapeKindConverter : PcbValueConverter<RT_PCB.TShape>
    {
        public override string ToString(RT_PCB.TShape value, IPcbComparisonContext context)
        {
            switch (value)
            {
                case RT_PCB.TShape.Round:
                    return "Rounded";
                case RT_PCB.TShape.Rectangular:
                    return "Rectangular";
                case RT_PCB.TShape.Octagonal:
                    return "Octagonal";
                case RT_PCB.TShape.Circle:
                    return "Circle";
                case RT_PCB.TShape.Arc:
                    return "Arc";
                case RT_PCB.TShape.Terminator:
                    return "Terminator";
                // Both rounded-rectangle variants give the same label, so a change between them
                // shows identical text on both sides.
                case RT_PCB.TShape.RoundedRectangular:
                case RT_PCB.TShape.Rounded60PercentRectangular:
                    return "Rounded rectangle";
                case RT_PCB.TShape.RotatedRectangular:
                    return "Rotated rectangle";
                // Any other TShape value falls back to a fixed label instead of throwing.
                default:
                    return "Unknown shape";
            }
        }
    }
}
