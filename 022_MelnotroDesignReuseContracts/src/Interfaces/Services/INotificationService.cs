/*
 * Host notifications other code subscribes to: server and portal connection changes, item release
 * and deletion with ReuseItemChangedEventArgs, and document activation.
 */
using System;
using Melnotro.DesignReuse.Contracts.Events;

namespace Melnotro.DesignReuse.Contracts.Interfaces.Services
{
    public interface INotificationService
    {
        event EventHandler<ConnectionChangedEventArgs> ServerConnectionChanged;
        event EventHandler<ConnectionChangedEventArgs> PortalConnectionChanged;
        
        event EventHandler<ReuseItemChangedEventArgs> ItemReleased;
        event EventHandler<ReuseItemChangedEventArgs> ItemsDeleted;
        event EventHandler<EventArgs> DocumentActivating;
    }
}
