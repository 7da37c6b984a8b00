/*
 * Adds the chosen length unit to the general comparison context.
 */
using Melnotro.Comparison.Contracts;

namespace Melnotro.Comparison.Pcb.Context
{
    public interface IPcbComparisonContext : IComparisonContext
    {
        LengthUnit LengthUnit { get; }
    }
}
