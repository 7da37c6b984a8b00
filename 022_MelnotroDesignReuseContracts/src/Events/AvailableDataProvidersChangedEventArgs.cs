/*
 * Event data naming the one provider that was added when the set of available data providers
 * changes; the manager's list-updated event carries it.
 */
using System;
using Melnotro.DesignReuse.Contracts.Interfaces.DataProviders;

namespace Melnotro.DesignReuse.Contracts.Events
{
    public class AvailableDataProvidersChangedEventArgs : EventArgs
    {
        public AvailableDataProvidersChangedEventArgs(IReuseItemsProvider addedProvider)
        {
            AddedProvider = addedProvider;
        }

        public IReuseItemsProvider AddedProvider { get; }
    }
}
