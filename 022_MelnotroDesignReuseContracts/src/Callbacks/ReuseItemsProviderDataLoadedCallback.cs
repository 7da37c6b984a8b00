/*
 * Callback handing back a provider after a data load, with success flag and error message.
 */
using Melnotro.DesignReuse.Contracts.Interfaces.DataProviders;

namespace Melnotro.DesignReuse.Contracts.Callbacks
{
    public delegate void ReuseItemsProviderDataLoadedCallback(IReuseItemsProvider dataProvider, bool isSuccess, string errorMessage);
}
