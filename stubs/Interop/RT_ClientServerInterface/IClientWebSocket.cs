// Stand-in for the host's interop interface RT_ClientServerInterface.IClientWebSocket.
namespace RT_ClientServerInterface
{
    public interface IClientWebSocket
    {
        bool GetCanReceiveOrSend();
        bool GetFullDataProcess();
        void SetFullDataProcess(bool argValue);
        void SetCallBackManager(IClientWebSocketCallBackManager argCallBackManager);
        void Start();
        void Close(int argCloseCode, string argCloseReason);
        void Send(string argMessage);
    }
}
