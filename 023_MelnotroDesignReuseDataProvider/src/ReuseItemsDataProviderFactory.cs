/*
 * Builds the two kinds of data provider, each paired with its matching loader: local ones share
 * the client's local snippet manager between loader and provider, and server ones are bound to one
 * vault, which must not be null.
 */
using Melnotro.DesignReuse.Contracts.Interfaces.DataProviders;
using Melnotro.DesignReuse.DataProvider.DataProviders;
using RT_ClientServerInterface;
using Rt_EDMS;

namespace Melnotro.DesignReuse.DataProvider
{
    internal class ReuseItemsDataProviderFactory
    {
        public static IReuseItemsProvider CreateLocalProvider()
        {
            ILocalSnippetManager manager = DXP.GlobalVars.Client.GetLocalSnippetManager();
            var loader = new LocalReuseItemsDataLoader(manager);
            return new LocalReuseItemsDataProvider(manager, loader);
        }

        public static IReuseItemsProvider CreateServerProvider(IEDMS_Vault vault)
        {
            if (vault == null)
            {
                throw new System.ArgumentNullException(nameof(vault));
            }

            var loader = new ServerReuseItemsDataLoader(vault);
            return new ServerReuseItemsDataProvider(vault, loader);
        }
    }
}
