// Stand-in for the host's interop interface RT_ClientServerInterface.ITypedNotification.
namespace RT_ClientServerInterface
{
    public interface ITypedNotification : INotification
    {
        int GetNotificationCode();
        string GetNotificationType();
        object GetNotificationData();
    }
}
