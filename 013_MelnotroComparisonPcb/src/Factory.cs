/*
 * Hands callers a PcbComparer built from their environment and comparison parameters.
 */
namespace Melnotro.Comparison.Pcb {
    public static class Factory {
        public static Melnotro.Comparison.Contracts.IDocumentComparer CreateComparer(Contracts.Environment environment, Melnotro.Comparison.Contracts.IComparisonParameters parameters) {
            // The length unit is always mils, and callers cannot choose another one here.
            return new PcbComparer(environment, parameters, LengthUnit.Mils);
        }
    }
}
