// Stand-in for the host's interop interface RT_ClientServerInterface.IClientWebSocketFactory.
namespace RT_ClientServerInterface
{
    public interface IClientWebSocketFactory
    {
        IClientWebSocket GetNewClientWebSocketProvider(IClient argClient, string argUri, string argSessionID, string argClientId, IClientWebSocketCallBackManager argCallBackManager);
    }
}
