/*
 * Stores an adapted object for subclasses and exposes it untyped through IAdapter, so
 * GetAdaptedObject can unwrap any adapter instance.
 */
namespace Melnotro.Comments.ServerModule.Adapters
{
    internal abstract class AdapterBase<T> : IAdapter
    {
        public AdapterBase(T adaptedObject)
        {
            this.AdaptedObject = adaptedObject;
        }

        protected T AdaptedObject { get; }

        object IAdapter.AdaptedObject => this.AdaptedObject;

        protected static object GetAdaptedObject(object intf)
        {
            return ((IAdapter)intf).AdaptedObject;
        }
    }
}
