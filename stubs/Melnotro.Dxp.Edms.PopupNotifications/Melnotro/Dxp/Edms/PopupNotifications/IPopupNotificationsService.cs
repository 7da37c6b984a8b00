// Stand-in for the host's popup library interface Melnotro.Dxp.Edms.PopupNotifications.IPopupNotificationsService.
using RT_ClientServerInterface;

namespace Melnotro.Dxp.Edms.PopupNotifications
{
    public interface IPopupNotificationsService
    {
        bool ShowPopup(PopupNotification notification, IServerDocumentView view);
        bool IsShown(PopupNotification notification);
        void UpdatePosition(PopupNotification notification);
        void Reset();
    }
}
