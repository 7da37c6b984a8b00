// Stand-in for the host SDK's DXP.NotificationHandlers: passes the host's system notifications of chosen codes to .NET methods.
using System;
using System.Collections.Generic;
using System.Linq;
using RT_ClientServerInterface;

namespace DXP
{
    public class NotificationHandlers : INotificationHandler, IDisposable
    {
        private readonly List<(Action<INotification> Handler, int[] Codes)> handlers = new List<(Action<INotification>, int[])>();

        /// <summary>The handlers belong to the given server module; the stand-in host sends every module the same notifications.</summary>
        public NotificationHandlers(object serverModule)
        {
        }

        /// <summary>The handler gets the system notifications of these codes (of every code when none is given).</summary>
        public void RegisterHandler(Action<INotification> handler, params int[] codes)
        {
            if (handlers.Count == 0)
            {
                GlobalVars.Client?.RegisterNotificationHandler(this);
            }

            handlers.Add((handler, codes));
        }

        public void HandleNotification(INotification argNotification)
        {
            if (argNotification is ISystemNotification notification)
            {
                foreach (var (handler, codes) in handlers.ToList())
                {
                    if (codes.Length == 0 || codes.Contains(notification.GetCode()))
                    {
                        handler(argNotification);
                    }
                }
            }
        }

        public void Dispose()
        {
            if (handlers.Count > 0)
            {
                GlobalVars.Client?.UnregisterNotificationHandler(this);
            }

            handlers.Clear();
        }
    }
}
