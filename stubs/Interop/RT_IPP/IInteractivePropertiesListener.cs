// Stand-in for the host's interop interface RT_IPP.IInteractivePropertiesListener.
namespace RT_IPP
{
    public interface IInteractivePropertiesListener
    {
        void SelectionChanged();
    }
}
