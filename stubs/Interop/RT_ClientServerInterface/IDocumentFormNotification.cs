// Stand-in for the host's interop interface RT_ClientServerInterface.IDocumentFormNotification.
namespace RT_ClientServerInterface
{
    public interface IDocumentFormNotification : INotification
    {
        int GetCode();
    }
}
