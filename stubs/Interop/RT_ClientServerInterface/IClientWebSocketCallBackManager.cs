// Stand-in for the host's interop interface RT_ClientServerInterface.IClientWebSocketCallBackManager.
namespace RT_ClientServerInterface
{
    public interface IClientWebSocketCallBackManager
    {
        void HandleOnOpen();
        void HandleOnRead(string argData);
        void HandleOnClose(int argCode, string argReason, bool argWasClean);
        void HandleOnTimeout();
    }
}
