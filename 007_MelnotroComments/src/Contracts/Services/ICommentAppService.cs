/*
 * Exposes connection-change events for the portal, the server and the notification service, plus a
 * WorkspacesLoaded event. Server notifications reach callers through a registered Func<string,
 * bool> handler.
 */
using System;
using Melnotro.Comments.Contracts.Events;

namespace Melnotro.Comments.Contracts.Services
{
    public interface ICommentAppService
    {
        event EventHandler<ConnectionChangedArgs> PortalConnectionChanged;

        event EventHandler<ConnectionChangedArgs> ServerConnectionChanged;

        event EventHandler<ConnectionChangedArgs> NotificationServiceConnectionChanged;

        event EventHandler WorkspacesLoaded;

        void RegisterNotificationHandlerForServer(Func<string, bool> messageHandler);
    }
}
