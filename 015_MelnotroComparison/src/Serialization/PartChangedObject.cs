/*
 * Part entry adding designator, description, comment and footprint text to the ChangedObject
 * fields.
 */
namespace Melnotro.Comparison.Serialization
{
    public class PartChangedObject : ChangedObject
    {
        public string Designator { get; set; }

        public string Description { get; set; }

        public string Comment { get; set; }

        public string Footprint { get; set; }
    }
}
