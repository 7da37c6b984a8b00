// Stand-in for the host SDK's DXP.ViewNotificationHandler: hands the client's IViewNotification notifications to a delegate.
using System;
using RT_ClientServerInterface;

namespace DXP
{
    public class ViewNotificationHandler : INotificationHandler
    {
        private readonly Action<IViewNotification> handler;

        public ViewNotificationHandler(Action<IViewNotification> handler)
        {
            this.handler = handler;
        }

        public void HandleNotification(INotification argNotification)
        {
            if (argNotification is IViewNotification notification)
                handler(notification);
        }
    }
}
