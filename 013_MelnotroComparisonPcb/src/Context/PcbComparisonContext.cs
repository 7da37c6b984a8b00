/*
 * Holds the length unit given at construction; the get-only property never changes afterwards.
 */
using Melnotro.Comparison.Contracts;

namespace Melnotro.Comparison.Pcb.Context
{
    internal class PcbComparisonContext : IPcbComparisonContext
    {
        public PcbComparisonContext(LengthUnit lengthUnit)
        {
            LengthUnit = lengthUnit;
        }

        public LengthUnit LengthUnit { get; }
    }
}
