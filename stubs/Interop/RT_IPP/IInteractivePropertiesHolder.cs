// Stand-in for the host's interop interface RT_IPP.IInteractivePropertiesHolder.
using RT_CommonInterfaces;

namespace RT_IPP
{
    public interface IInteractivePropertiesHolder
    {
        void RegisterListener(IInteractivePropertiesListener listener);
        void UnregisterListener(IInteractivePropertiesListener listener);
        IInterfaces GetSelectedPrimitives();
        void ChangedPrimitives();
    }
}
