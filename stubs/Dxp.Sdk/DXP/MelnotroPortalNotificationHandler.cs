// Stand-in for the host SDK's DXP.MelnotroPortalNotificationHandler: passes the host's IMelnotroPortalNotification notifications to a .NET method.
using System;
using RT_ClientServerInterface;

namespace DXP
{
    public class MelnotroPortalNotificationHandler : INotificationHandler, IDisposable
    {
        private Action<IMelnotroPortalNotification> handler;

        public MelnotroPortalNotificationHandler(Action<IMelnotroPortalNotification> handler)
        {
            this.handler = handler;
        }

        public void HandleNotification(INotification argNotification)
        {
            if (argNotification is IMelnotroPortalNotification notification)
            {
                handler?.Invoke(notification);
            }
        }

        public void Dispose() => handler = null;
    }
}
