// Stand-in for the host SDK's DXP.SystemNotificationHandler: passes the host's ISystemNotification notifications to a .NET method.
using System;
using RT_ClientServerInterface;

namespace DXP
{
    public class SystemNotificationHandler : INotificationHandler, IDisposable
    {
        private Action<ISystemNotification> handler;

        public SystemNotificationHandler(Action<ISystemNotification> handler)
        {
            this.handler = handler;
        }

        public void HandleNotification(INotification argNotification)
        {
            if (argNotification is ISystemNotification notification)
            {
                handler?.Invoke(notification);
            }
        }

        public void Dispose() => handler = null;
    }
}
