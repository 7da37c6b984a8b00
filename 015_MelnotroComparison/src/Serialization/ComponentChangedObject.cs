/*
 * Component entry, serialized with the same part fields as PartChangedObject.
 */
namespace Melnotro.Comparison.Serialization
{
    public class ComponentChangedObject : PartChangedObject
    {
    }
}
