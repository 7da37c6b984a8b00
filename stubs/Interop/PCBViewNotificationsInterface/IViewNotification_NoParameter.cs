// Stand-in for the host's interop interface PCBViewNotificationsInterface.IViewNotification_NoParameter.
namespace PCBViewNotificationsInterface
{
    public interface IViewNotification_NoParameter : RT_ClientServerInterface.INotification
    {
        int GetCode();
    }
}
