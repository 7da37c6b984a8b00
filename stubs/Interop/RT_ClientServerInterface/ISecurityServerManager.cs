// Stand-in for the host's interop interface RT_ClientServerInterface.ISecurityServerManager.
namespace RT_ClientServerInterface
{
    public interface ISecurityServerManager
    {
        bool HasActiveSubscription();
    }
}
