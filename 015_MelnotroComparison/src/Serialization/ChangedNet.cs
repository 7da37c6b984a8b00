/*
 * A net entry in the report, serialized exactly like ChangedObject.
 */
namespace Melnotro.Comparison.Serialization
{
    public class ChangedNet : ChangedObject
    {
    }
}
