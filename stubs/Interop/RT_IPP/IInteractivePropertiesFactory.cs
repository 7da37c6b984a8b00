// Stand-in for the host's interop interface RT_IPP.IInteractivePropertiesFactory.
using RT_ClientServerInterface;

namespace RT_IPP
{
    public interface IInteractivePropertiesFactory
    {
        IExternalForm CreateInteractivePropertiesForm(IInteractivePropertiesHolder ippHolder, string documentKind);
        IExternalForm CreateInteractivePropertiesForm(IInteractivePropertiesHolder ippHolder, bool suppressSpecialKeys, string documentKind);
    }
}
