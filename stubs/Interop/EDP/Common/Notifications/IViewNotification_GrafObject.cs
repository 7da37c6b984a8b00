// Stand-in for the host's interop interface EDP.Common.Notifications.IViewNotification_GrafObject.
using RT_ClientServerInterface;

namespace EDP.Common.Notifications
{
    public interface IViewNotification_GrafObject : IViewNotification
    {
        object GetState_GrafObject();
    }
}
