/*
 * Lets code unwrap any adapter to its underlying model, untyped.
 */
namespace Melnotro.Comments.ServerModule.Adapters
{
    interface IAdapter
    {
        object AdaptedObject { get; }
    }
}
