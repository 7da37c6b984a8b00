// Stand-in for the supply chain's Melnotro.Edp.SupplyChain.Afs.Config.IVaultItem: a configured vault and its client.
using Melnotro.Sdk.DxpAppServer;

namespace Melnotro.Edp.SupplyChain.Afs.Config
{
    public interface IVaultItem
    {
        VaultClient VaultClient { get; }
    }
}
