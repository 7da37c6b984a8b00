// Stand-in for the host SDK's DXP.DocumentNotificationHandler: passes the host's IDocumentNotification notifications to a .NET method.
using System;
using RT_ClientServerInterface;

namespace DXP
{
    public class DocumentNotificationHandler : INotificationHandler, IDisposable
    {
        private Action<IDocumentNotification> handler;

        public DocumentNotificationHandler(Action<IDocumentNotification> handler)
        {
            this.handler = handler;
        }

        public void HandleNotification(INotification argNotification)
        {
            if (argNotification is IDocumentNotification notification)
            {
                handler?.Invoke(notification);
            }
        }

        public void Dispose() => handler = null;
    }
}
