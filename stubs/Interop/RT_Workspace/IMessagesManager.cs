// Stand-in for the host's interop interface RT_Workspace.IMessagesManager.
namespace RT_Workspace
{
    public interface IMessagesManager : RT_ClientServerInterface.IDXPMessagesManager
    {
    }
}
