// Stand-in for the host's interop interface RT_ClientServerInterface.IServerDocumentView.
namespace RT_ClientServerInterface
{
    public interface IServerDocumentView : IServerView
    {
        IServerDocument GetOwnerDocument();
        System.IntPtr GetHandle();
        void SetFocus();
        void ReceiveNotification(INotification notification);
    }
}
