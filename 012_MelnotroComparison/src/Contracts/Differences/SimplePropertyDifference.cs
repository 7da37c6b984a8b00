/*
 * A property difference for a scalar property, carrying its old and new values already rendered as
 * strings, both fixed at construction.
 */
namespace Melnotro.Comparison.Contracts.Differences
{
    public class SimplePropertyDifference : PropertyDifference
    {
        public SimplePropertyDifference(string displayText, string oldValueStr, string newValueStr)
            : base(displayText)
        {
            OldValueStr = oldValueStr;
            NewValueStr = newValueStr;
        }

        public string OldValueStr { get; }

        public string NewValueStr { get; }
    }
}
