/*
 * Turns host notifications into .NET events for the Design Reuse code. The constructor wraps four
 * private callbacks in system, portal, EDM and document handler objects and registers each one
 * with the global client, so events can fire as soon as construction ends. Each callback reads the
 * notification code and raises the matching event: server and portal connection changes, item
 * release or deletion, and document activation. Dispose releases the four handler objects once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.DesignReuse.Contracts.Events;
using Melnotro.DesignReuse.Contracts.Interfaces.Services;
using DXP;
using RT_ClientServerInterface;

namespace Melnotro.DesignReuse.ServerModule.Services
{
    public class NotificationService : INotificationService, IDisposable
    {
        private readonly SystemNotificationHandler systemHandler;
        private readonly MelnotroPortalNotificationHandler portalHandler;
        private readonly EdmNotificationHandler edmHandler;
        private readonly DocumentNotificationHandler documentHandler;
        private bool disposed = false;

        public event EventHandler<ConnectionChangedEventArgs> ServerConnectionChanged;
        public event EventHandler<ConnectionChangedEventArgs> PortalConnectionChanged;

        public event EventHandler<ReuseItemChangedEventArgs> ItemReleased;
        public event EventHandler<ReuseItemChangedEventArgs> ItemsDeleted;

        public event EventHandler<EventArgs> DocumentActivating;


        /// <summary>
        /// EDM update notifications raise ItemReleased only when their content type GUID is in this
        /// set; the default string comparer makes the match exact and case-sensitive.
        /// </summary>
        private readonly HashSet<string> reuseItemContentTypeGuids = new HashSet<string> 
        {
            "E9AD78C4-DF30-4278-A945-7C2E422802EA",
            "4C32A6FB-76E4-4546-9F6E-F7C2A6A7B4A2",
            "CC117CB3-AF0B-42E0-B518-02199C8E4578"
        };
        
        public NotificationService()
        {
            systemHandler = new SystemNotificationHandler(SystemNotificationHandler);
            RegisterHandler(systemHandler);
            portalHandler = new MelnotroPortalNotificationHandler(PortalNotificationHandler);
            RegisterHandler(portalHandler);
            edmHandler = new EdmNotificationHandler(EDMNotificationHandler);
            RegisterHandler(edmHandler);
            documentHandler = new DocumentNotificationHandler(DocumentNotificationHandler);
            RegisterHandler(documentHandler);
        }

        private void EDMNotificationHandler(IEDM_Notification argNotification)
        {
            var notificationCode = argNotification.GetCode();
            var contentTypeGuid = argNotification.GetContentTypeGUID();
            switch (notificationCode)
            {
                case (int)EDMNotificationCodes.EDM_NOTIFICATION_EVENT_UPDATE:
                    // Updates for other content types are dropped; a matching one is sent as a
                    // one-element id array through the add-or-update args.
                    if (contentTypeGuid != null && reuseItemContentTypeGuids.Contains(contentTypeGuid))
                    {
                        var id = argNotification.GetDItemGUID();
                        ItemReleased?.Invoke(this, ReuseItemChangedEventArgs.CreateAddOrUpdateArgs(new[] { id }));
                    }

                    break;
                case (int)EDMNotificationCodes.EDM_NOTIFICATION_EVENT_BEFOREDELETE:
                {
                    // Deletions are not filtered by content type. The item id field may hold
                    // several ids joined by '|', so "a|b" becomes two ids; a null field leaves ids
                    // null, and it is passed on as is.
                    var ids = argNotification.GetDItemGUID()?.Split(new[] { '|' });
                    ItemsDeleted?.Invoke(this, ReuseItemChangedEventArgs.CreateDeleteArgs(ids));
                    break;
                }
            }
        }

        private void PortalNotificationHandler(IMelnotroPortalNotification notification)
        {
            var code = notification.GetCode();
            switch (code)
            {
                // Login and logout are the only portal codes acted on.
                case (int)ServerNotificationCodes.SERVER_LOGIN:
                    RaisePortalConnectionChanged(true);
                    break;

                case (int)ServerNotificationCodes.SERVER_LOGOUT:
                    RaisePortalConnectionChanged(false);
                    break;
            }
        }

        private void RaisePortalConnectionChanged(bool isConnected)
        {
            PortalConnectionChanged?.Invoke(this, new ConnectionChangedEventArgs(isConnected));
        }

        private void SystemNotificationHandler(ISystemNotification argNotification)
        {
            var code = argNotification.GetCode();
            switch (code)
            {
                // Update and clear map to connected true and false; all other system codes are
                // ignored.
                case (int)eNotificationCode.eNotify_vlt_UpdateConnection:
                    RaiseServerConnectionChanged(true);
                    break;

                case (int)eNotificationCode.eNotify_vlt_ClearConnection:
                    RaiseServerConnectionChanged(false);
                    break;
            }
        }

        private void DocumentNotificationHandler(IDocumentNotification argNotification)
        {
            var notificationCode = argNotification.GetCode();
            switch (notificationCode)
            {
                // Only the activating phase is forwarded, and it carries no details about the
                // document.
                case (int)NotificationCodes.DOCUMENT_ACTIVATING:
                    DocumentActivating?.Invoke(this, EventArgs.Empty);
                    break;
            }
        }

        private void RaiseServerConnectionChanged(bool isConnected)
        {
            ServerConnectionChanged?.Invoke(this, new ConnectionChangedEventArgs(isConnected));
        }

        private void RegisterHandler(INotificationHandler handler)
        {
            // Registration goes through the static GlobalVars.Client, not the client that was
            // given to the server module.
            GlobalVars.Client.RegisterNotificationHandler(handler);
        }

        private void Dispose(bool disposing)
        {
            // A second call does nothing, so the handlers are disposed at most once.
            if (disposed)
            {
                return;
            }

            // The null checks matter only if the constructor threw part way, since the finalizer
            // can still run on that object.
            portalHandler?.Dispose();
            systemHandler?.Dispose();
            edmHandler?.Dispose();
            documentHandler?.Dispose();
            disposed = true;
        }

        public void Dispose()
        {
            Dispose(true);
            // The finalizer is suppressed because the release work is already done.
            GC.SuppressFinalize(this);
        }

        ~NotificationService()
        {
            Dispose(false);
        }
    }
}
