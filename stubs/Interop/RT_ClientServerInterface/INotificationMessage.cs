// Stand-in for the host's interop interface RT_ClientServerInterface.INotificationMessage: a notification that carries a message code.
namespace RT_ClientServerInterface
{
    public interface INotificationMessage : ITypedNotification
    {
    }
}
