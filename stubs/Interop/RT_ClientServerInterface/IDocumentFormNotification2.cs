// Stand-in for the host's interop interface RT_ClientServerInterface.IDocumentFormNotification2.
namespace RT_ClientServerInterface
{
    public interface IDocumentFormNotification2 : IDocumentFormNotification
    {
        int GetFormId();
    }
}
