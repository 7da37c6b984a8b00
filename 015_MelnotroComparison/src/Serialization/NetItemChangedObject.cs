/*
 * Net item entry; OwnerId is the object-id part of its owner's handle.
 */
namespace Melnotro.Comparison.Serialization
{
    public class NetItemChangedObject : ChangedObject
    {
        public string OwnerId { get; set; }
    }
}
