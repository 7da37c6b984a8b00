/*
 * A property difference whose change is a nested object difference, fixed at construction and
 * exposed unchanged.
 */
namespace Melnotro.Comparison.Contracts.Differences
{
    public class ObjectPropertyDifference : PropertyDifference
    {
        public ObjectPropertyDifference(string displayText, ObjectDifference objectDifference)
            : base(displayText)
        {
            ObjectDifference = objectDifference;
        }

        public ObjectDifference ObjectDifference { get; }
    }
}
