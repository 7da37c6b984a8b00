// Stand-in for the host's interop interface RT_ClientServerInterface.IServerModule.
namespace RT_ClientServerInterface
{
    public interface IServerModule
    {
        int GetDocumentCount();
        IServerDocument GetDocuments(int index);
        IProcessControl GetProcessControl();
            string GetModuleName();
        ICommandLauncher GetCommandLauncher();
    }
}
