/*
 * Holds the old and new text of one property of a compared object, with its id, display name and
 * variant; the constructor leaves Group unset, so it must be assigned afterwards.
 */
namespace Melnotro.Comparison.Contracts.Report
{
    public class ChangedProperty
    {
        public ChangedProperty(DmObjectProperty id, string name, string oldValue, string newValue, string variantName)
        {
            PropertyId = id;
            PropertyName = name;
            OldValue = oldValue;
            NewValue = newValue;
            VariantName = variantName;
        }

        public DmObjectProperty PropertyId { get; }

        public string PropertyName { get; }

        public string OldValue { get; }

        public string NewValue { get; }

        public IChangesGroup Group { get; set; }

        public string VariantName { get; set; }
    }
}
