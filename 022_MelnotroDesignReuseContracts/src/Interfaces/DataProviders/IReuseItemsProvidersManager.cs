/*
 * Holder of all available providers; its event passes each newly added provider in its event data.
 */
using System;
using System.Collections.Generic;
using Melnotro.DesignReuse.Contracts.Events;

namespace Melnotro.DesignReuse.Contracts.Interfaces.DataProviders
{
    public interface IReuseItemsProvidersManager
    {
        event EventHandler<AvailableDataProvidersChangedEventArgs> AvailableDataProvidersListUpdated;

        List<IReuseItemsProvider> AvailableDataProviders { get; }
    }
}
