// Stand-in for the host's interop interface RT_ClientServerInterface.INavigateAttributes.
namespace RT_ClientServerInterface
{
    public interface INavigateAttributes
    {
        string GetAddress();
        string GetCaption();
        bool IsSameAddress(string argnAddress);
        bool SupportsProtocol(string argProtocol);
    }
}
