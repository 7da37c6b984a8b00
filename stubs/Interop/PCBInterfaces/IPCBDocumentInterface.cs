// Stand-in for the host's interop interface PCBInterfaces.IPCBDocumentInterface.
namespace PCBInterfaces
{
    public interface IPCBDocumentInterface : RT_ClientServerInterface.IServerDocument
    {
        IPCB_Board2 GetIBoard();
    }
}
