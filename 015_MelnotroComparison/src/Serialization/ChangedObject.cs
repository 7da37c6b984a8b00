/*
 * Extends a compared object with its changed properties and the change groups they use; each array
 * is left out of serialized output while it is null.
 */
namespace Melnotro.Comparison.Serialization
{
    public class ChangedObject : ComparisonObject
    {
        public ChangedProperty[] ChangedProperties { get; set; }

        public bool ShouldSerializeChangedProperties()
        {
            return ChangedProperties != null;
        }
        public ChangesGroup[] ChangesGroups { get; set; }

        public bool ShouldSerializeChangesGroups()
        {
            return ChangesGroups != null;
        }
    }
}
