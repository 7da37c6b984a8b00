/*
 * Property-level differences pass a null name to the base and keep only display text.
 */
namespace Melnotro.Comparison.Contracts.Differences
{
    public abstract class PropertyDifference : Difference
    {
        public PropertyDifference(string displayText) : base(displayText, null) { }
    }
}
