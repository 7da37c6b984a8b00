/*
 * Keeps the list of reuse-item providers available to the application in step with server
 * connection notifications. The local provider is added at construction and stays for the life of
 * the manager. On connect, a provider for the logged-in vault is added, reused from a cache keyed
 * by vault GUID when that vault was seen before; on disconnect, every provider's refresh is
 * cancelled and all non-local providers are removed. Item release, deletion and document
 * activation notifications are forwarded to the first non-local provider, and list changes are
 * announced through AvailableDataProvidersListUpdated.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Melnotro.DesignReuse.Contracts;
using Melnotro.DesignReuse.Contracts.Enums;
using Melnotro.DesignReuse.Contracts.Events;
using Melnotro.DesignReuse.Contracts.Interfaces;
using Melnotro.DesignReuse.Contracts.Interfaces.DataProviders;
using Melnotro.DesignReuse.Contracts.Interfaces.Models;
using Melnotro.DesignReuse.Contracts.Interfaces.Services;
using Rt_EDMS;

namespace Melnotro.DesignReuse.DataProvider.DataProviders
{
    public class ReuseItemsProvidersManager : IReuseItemsProvidersManager
    {
        public event EventHandler<AvailableDataProvidersChangedEventArgs> AvailableDataProvidersListUpdated;

        /// <summary>
        /// Survives disconnects, so reconnecting to the same vault yields the same provider object.
        /// </summary>
        private readonly ConcurrentDictionary<string, IReuseItemsProvider> knownServerProviders;

        public ReuseItemsProvidersManager(INotificationService notificationService)
        {
            knownServerProviders = new ConcurrentDictionary<string, IReuseItemsProvider>();
            AvailableDataProviders = new List<IReuseItemsProvider>();
            // WeakEventManager subscribes by event name, so these strings must match the events
            // declared on INotificationService, and the service does not keep this manager alive.
            WeakEventManager<INotificationService, ConnectionChangedEventArgs>.AddHandler(notificationService,
                "ServerConnectionChanged",
                NotificationService_ServerConnectionChanged);
            WeakEventManager<INotificationService, ReuseItemChangedEventArgs>.AddHandler(notificationService,
                "ItemReleased",
                NotificationService_ReuseItemReleased);
            WeakEventManager<INotificationService, ReuseItemChangedEventArgs>.AddHandler(notificationService,
                "ItemsDeleted",
                NotificationService_ItemsDeleted);
            WeakEventManager<INotificationService, EventArgs>.AddHandler(notificationService,
                "DocumentActivating", NotificationService_DocumentActivating);
            var localProvider = ReuseItemsDataProviderFactory.CreateLocalProvider();
            AvailableDataProviders.Add(localProvider);
        }

        private void NotificationService_DocumentActivating(object sender, EventArgs e)
        {
            // Document activation only tells the server provider its items may have changed; the
            // local provider is not notified.
            AvailableDataProviders.FirstOrDefault(p => p.ConnectionType != ConnectionType.Local)
            ?.RaiseReuseItemsChanged(e);
        }

        private void NotificationService_ItemsDeleted(object sender, ReuseItemChangedEventArgs e)
        {
            // A null or empty GUID list is ignored.
            if (e.ItemsGuids != null && e.ItemsGuids.Length > 0)
            {
                var provider = AvailableDataProviders.FirstOrDefault(p => p.ConnectionType != ConnectionType.Local);
                if (provider != null)
                {
                    var eventItems = e.ItemsGuids;
                    // Only server-backed items have item GUIDs to compare. Example: provider items
                    // A and B against deleted GUIDs B and C share B, so the provider is told;
                    // deleted C alone would raise nothing.
                    var providerItems = provider.ReuseItems.OfType<IServerObject>().Select(i => i.ItemGuid);
                    if (providerItems.Intersect(eventItems).Any())
                    {
                        provider.RaiseReuseItemChanged(e);
                    }
                }
            }
        }

        private void NotificationService_ReuseItemReleased(object sender, ReuseItemChangedEventArgs e)
        {
            if (e.ItemsGuids != null && e.ItemsGuids.Length > 0)
            {
                AvailableDataProviders.FirstOrDefault(p => p.ConnectionType != ConnectionType.Local)
                    ?.RaiseReuseItemChanged(e);
            }
        }

        private void NotificationService_ServerConnectionChanged(object sender, ConnectionChangedEventArgs e)
        {
            if (!e.IsConnected)
            {
                // The local provider is cancelled too, though it stays in the list.
                foreach (var provider in AvailableDataProviders)
                {
                    provider.CancelRefreshProviderData();
                }

                AvailableDataProviders.RemoveAll(p => p.ConnectionType != ConnectionType.Local);
                // A null provider in the event args marks the disconnect case.
                RaiseAvailableProvidersListUpdated(null);
            }
            else
            {
                var connectedProvider = RegisterReuseItemsDataProviderForConnectedVault();
                RaiseAvailableProvidersListUpdated(connectedProvider);
            }
        }

        public List<IReuseItemsProvider> AvailableDataProviders { get; }

        private IReuseItemsProvider RegisterReuseItemsDataProviderForConnectedVault()
        {
            var loggedInVault = Utils.GetLoggedinVault();
            // No vault, or one with an empty GUID, means no server provider is added.
            if (string.IsNullOrEmpty(loggedInVault?.GetVaultGUID()))
            {
                return null;
            }

            // A vault offering neither reuse blocks nor snippets gets no provider.
            if (!loggedInVault.IsReuseBlocksFeatureAvailable() &&
                !loggedInVault.IsReuseSnippetsFeatureAvailable())
            {
                return null;
            }

            if (!knownServerProviders.TryGetValue(loggedInVault.GetVaultGUID(), out var provider))
            {
                provider = ReuseItemsDataProviderFactory.CreateServerProvider(loggedInVault);
                knownServerProviders.TryAdd(loggedInVault.GetVaultGUID(), provider);
            }
            else
            {
                ((ServerReuseItemsDataProvider) provider).UpdateVaultInfo(loggedInVault);
            }

            AvailableDataProviders.Add(provider);
            return provider;
        }

        private void RaiseAvailableProvidersListUpdated(IReuseItemsProvider connectedProvider)
        {
            AvailableDataProvidersListUpdated?.Invoke(this,
                new AvailableDataProvidersChangedEventArgs(connectedProvider));
        }
    }
}
