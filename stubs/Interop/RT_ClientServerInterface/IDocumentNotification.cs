// Stand-in for the host's interop interface RT_ClientServerInterface.IDocumentNotification.
namespace RT_ClientServerInterface
{
    public interface IDocumentNotification : INotification
    {
        int GetCode();
        IServerDocument GetServerDocument();
        /// <summary>The file the notification is about (for a project notification, the project's document).</summary>
        string GetFileName();
    }
}
