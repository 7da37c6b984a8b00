/*
 * Changes for one document: relative base and target paths, its id, changed properties and items
 * (each omitted while null), and generated outputs, which are always written.
 */
namespace Melnotro.Comparison.Serialization
{
    public class DocumentChanges
    {
        public string BaseDocument { get; set; }

        public string Document { get; set; }

        public string Id { get; set; }

        public ChangedProperty[] ChangedProperties { get; set; }

        public bool ShouldSerializeChangedProperties()
        {
            return ChangedProperties != null;
        }

        public ComparisonObject[] Items { get; set; }

        public bool ShouldSerializeItems()
        {
            return Items != null;
        }

        public OutputResult[] Outputs { get; set; }
    }
}
