/*
 * Checks that NotificationService turns host notifications into typed events. Each notification is
 * built as a host object that answers only its code, content type and item GUID. The test sends
 * them through a PluginHost in a fixed order and records the events that fire as strings. It then
 * compares the recorded list with the expected sequence and checks that no handler runs after
 * Dispose.
 */
using System.Collections.Generic;
using Host;
using Interop;
using Melnotro.DesignReuse.Contracts.Events;
using Melnotro.DesignReuse.ServerModule.Services;
using RT_ClientServerInterface;
using Xunit;

namespace DesignReuse.Tests
{
    public class NotificationServiceTests
    {
        /// <summary>
        /// Builds a notification of the requested interface that answers GetCode,
        /// GetContentTypeGUID and GetDItemGUID. Content type and item GUID default to null for
        /// notifications that don't need them.
        /// </summary>
        private static T Notification<T>(int code, string contentType = null, string itemGuid = null) where T : class, INotification
        {
            var notification = HostObject.Create<T>();
            HostObject.Answer(notification, "GetCode", code);
            HostObject.Answer(notification, "GetContentTypeGUID", contentType);
            HostObject.Answer(notification, "GetDItemGUID", itemGuid);
            return notification;
        }

        [Fact]
        public void HostNotificationsBecomeConnectionItemAndDocumentEvents()
        {
            var host = new PluginHost();
            var service = new NotificationService();
            var events = new List<string>();
            service.ServerConnectionChanged += (s, e) => events.Add($"server {e.IsConnected}");
            service.PortalConnectionChanged += (s, e) => events.Add($"portal {e.IsConnected}");
            service.ItemReleased += (s, e) => events.Add($"released {string.Join(",", e.ItemsGuids)}");
            service.ItemsDeleted += (s, e) => events.Add($"deleted {string.Join(",", e.ItemsGuids)}");
            service.DocumentActivating += (s, e) => events.Add("activating");

            // The update and clear connection codes map to server connection changes, reported as
            // true and then false.
            host.Notify(Notification<ISystemNotification>((int)eNotificationCode.eNotify_vlt_UpdateConnection));
            host.Notify(Notification<ISystemNotification>((int)eNotificationCode.eNotify_vlt_ClearConnection));
            host.Notify(Notification<IMelnotroPortalNotification>((int)ServerNotificationCodes.SERVER_LOGIN));
            // This update carries the content type that the other tests use as the snippet type,
            // so it raises ItemReleased for S1.
            host.Notify(Notification<IEDM_Notification>((int)EDMNotificationCodes.EDM_NOTIFICATION_EVENT_UPDATE, "CC117CB3-AF0B-42E0-B518-02199C8E4578", "S1"));
            // An update with any other content type raises no event, which is why no "released X1"
            // entry is expected.
            host.Notify(Notification<IEDM_Notification>((int)EDMNotificationCodes.EDM_NOTIFICATION_EVENT_UPDATE, "00000000-0000-0000-0000-000000000000", "X1"));
            // The item GUID holds several GUIDs joined by '|'. The delete event receives them
            // split into A and B, whatever the content type is.
            host.Notify(Notification<IEDM_Notification>((int)EDMNotificationCodes.EDM_NOTIFICATION_EVENT_BEFOREDELETE, "any", "A|B"));
            host.Notify(Notification<IDocumentNotification>((int)NotificationCodes.DOCUMENT_ACTIVATING));

            // The recorded order must match the send order exactly. Each notification produces at
            // most one entry.
            Assert.Equal(new[] { "server True", "server False", "portal True", "released S1", "deleted A,B", "activating" }, events);

            // Dispose must detach every handler. The later notification then adds nothing, so the
            // count stays at the six entries above.
            service.Dispose();
            host.Notify(Notification<IDocumentNotification>((int)NotificationCodes.DOCUMENT_ACTIVATING));
            Assert.Equal(6, events.Count);
        }
    }
}
