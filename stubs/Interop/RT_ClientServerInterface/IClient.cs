// Stand-in for the host's interop interface RT_ClientServerInterface.IClient.
namespace RT_ClientServerInterface
{
    public interface IClient
    {
        int GetCount();
        IServerModule GetServerModule(int index);
        string GetDocumentKindFromDocumentFileName(string fileName, bool useDefault);
        IServerWindowKind GetWindowKindByName(string name);
        IClientAPI_Interface GetClientAPI();
        IServerDocument GetDocumentByPath(string path);
    }
}
