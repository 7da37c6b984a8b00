// Stand-in for the host's interop interface RT_ClientServerInterface.IDocumentNotification.
namespace RT_ClientServerInterface
{
    public interface IDocumentNotification : INotification
    {
        int GetCode();
        IServerDocument GetServerDocument();
    }
}
