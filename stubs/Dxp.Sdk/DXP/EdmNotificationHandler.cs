// Stand-in for the host SDK's DXP.EdmNotificationHandler: passes the host's IEDM_Notification notifications to a .NET method.
using System;
using RT_ClientServerInterface;

namespace DXP
{
    public class EdmNotificationHandler : INotificationHandler, IDisposable
    {
        private Action<IEDM_Notification> handler;

        public EdmNotificationHandler(Action<IEDM_Notification> handler)
        {
            this.handler = handler;
        }

        public void HandleNotification(INotification argNotification)
        {
            if (argNotification is IEDM_Notification notification)
            {
                handler?.Invoke(notification);
            }
        }

        public void Dispose() => handler = null;
    }
}
