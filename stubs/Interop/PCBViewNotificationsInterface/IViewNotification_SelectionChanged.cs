// Stand-in for the host's interop interface PCBViewNotificationsInterface.IViewNotification_SelectionChanged.
namespace PCBViewNotificationsInterface
{
    public interface IViewNotification_SelectionChanged : RT_ClientServerInterface.INotification
    {
        int GetCode();
    }
}
