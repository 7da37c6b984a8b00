// Stand-in for the host's interop interface RT_ClientServerInterface.INotificationHandler.
namespace RT_ClientServerInterface
{
    public interface INotificationHandler
    {
        void HandleNotification(INotification argNotification);
    }
}
