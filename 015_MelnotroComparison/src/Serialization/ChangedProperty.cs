/*
 * Describes one changed property in the report. It holds either plain old and new text values or,
 * in Changes, a nested object with deeper differences: the ShouldSerialize methods write OldValue
 * and NewValue only while Changes is null, and Changes only when it is set. GroupId and
 * VariantName are written only when non-empty.
 */
namespace Melnotro.Comparison.Serialization
{
    public class ChangedProperty
    {
        public string PropertyName { get; set; }

        public string OldValue { get; set; }

        public string NewValue { get; set; }

        public ComparisonObject Changes { get; set; }

        public bool ShouldSerializeOldValue()
        {
            return Changes == null;
        }

        public bool ShouldSerializeNewValue()
        {
            return Changes == null;
        }

        public bool ShouldSerializeChanges()
        {
            return Changes != null;
        }

        public string GroupId { get; set; }

        public bool ShouldSerializeGroupId()
        {
            return !string.IsNullOrEmpty(GroupId);
        }

        public string VariantName { get; set; }

        public bool ShouldSerializeVariantName()
        {
            return !string.IsNullOrEmpty(VariantName);
        }
    }
}
