// Stand-in for the host SDK's DXP.VcsNotificationHandler:
// passes the host's version-control notifications of one code to a .NET method.
using System;
using RT_ClientServerInterface;

namespace DXP
{
    public class VcsNotificationHandler : INotificationHandler, IDisposable
    {
        private Action<IVCSNotification> handler;
        private int? code;

        public VcsNotificationHandler(Action<IVCSNotification> handler)
        {
            this.handler = handler;
        }

        /// <summary>Only notifications of this code are passed on.</summary>
        public VcsNotificationHandler WithCode(int notificationCode)
        {
            code = notificationCode;
            return this;
        }

        public void RegisterHandler() => GlobalVars.Client?.RegisterNotificationHandler(this);

        public void HandleNotification(INotification argNotification)
        {
            if (argNotification is IVCSNotification notification && (code == null || notification.GetCode() == code))
            {
                handler?.Invoke(notification);
            }
        }

        public void Dispose() => handler = null;
    }
}
