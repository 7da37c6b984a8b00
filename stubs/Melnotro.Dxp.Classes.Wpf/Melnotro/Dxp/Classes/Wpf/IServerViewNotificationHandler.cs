// Stand-in for the host's Melnotro.Dxp.Classes.Wpf.IServerViewNotificationHandler: a panel that receives the host's notifications.
using RT_ClientServerInterface;

namespace Melnotro.Dxp.Classes.Wpf
{
    public interface IServerViewNotificationHandler
    {
        void ReceiveNotification(INotification notification);
    }
}
