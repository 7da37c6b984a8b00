// Stand-in for the host's popup library class Melnotro.Dxp.Edms.PopupNotifications.PopupNotificationsServiceFactory: its service keeps the shown popups in a list and draws none.
using System.Collections.Generic;
using RT_ClientServerInterface;

namespace Melnotro.Dxp.Edms.PopupNotifications
{
    public static class PopupNotificationsServiceFactory
    {
        public static IPopupNotificationsService Create() => new PopupNotificationsService();

        private sealed class PopupNotificationsService : IPopupNotificationsService
        {
            private readonly List<PopupNotification> shown = new List<PopupNotification>();

            public bool ShowPopup(PopupNotification notification, IServerDocumentView view)
            {
                if (shown.Contains(notification))
                {
                    return false;
                }
                shown.Add(notification);
                notification.CloseRequested += n => shown.Remove(n);
                return true;
            }

            public bool IsShown(PopupNotification notification) => shown.Contains(notification);

            public void UpdatePosition(PopupNotification notification)
            {
            }

            public void Reset()
            {
                foreach (var notification in shown.ToArray())
                {
                    notification.CloseCommand.Execute(null);
                }
                shown.Clear();
            }
        }
    }
}
