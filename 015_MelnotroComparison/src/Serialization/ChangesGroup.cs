/*
 * A change group with id and display text; OrderIndex is written only when it has a value.
 */
namespace Melnotro.Comparison.Serialization
{
    public class ChangesGroup
    {
        public string GroupId { get; set; }

        public string DisplayText { get; set; }

        public int? OrderIndex { get; set; }

        public bool ShouldSerializeOrderIndex()
        {
            return OrderIndex.HasValue;
        }
    }
}
