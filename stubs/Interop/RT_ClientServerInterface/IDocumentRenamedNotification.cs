// Stand-in for the host's interop interface RT_ClientServerInterface.IDocumentRenamedNotification: a document of a project got a new file name.
namespace RT_ClientServerInterface
{
    public interface IDocumentRenamedNotification : INotification
    {
        string GetProjectFileName();
        string GetFileName();
        string GetNewFileName();
    }
}
