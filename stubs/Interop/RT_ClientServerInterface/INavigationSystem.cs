// Stand-in for the host's interop interface RT_ClientServerInterface.INavigationSystem.
namespace RT_ClientServerInterface
{
    public interface INavigationSystem
    {
        INavigatorView CreateNavigatorView(string argParameters);
        void ParseDestinationString(string argDestination, ref string argSourceName, ref string argProtocolInformation, ref string argDestinationPart);
    }
}
