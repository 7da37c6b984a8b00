// Stand-in for the supply chain's Melnotro.Edp.SupplyChain.Afs.Config.Vaults: the vaults known to the supply chain, none until registered.
using System.Collections.Generic;
using Melnotro.Edp.SupplyChain.Contracts.AfsInteraction;

namespace Melnotro.Edp.SupplyChain.Afs.Config
{
    public static class Vaults
    {
        private static readonly Dictionary<VaultId, IVaultItem> Items = new Dictionary<VaultId, IVaultItem>();

        public static void Register(VaultId vaultId, IVaultItem vault) => Items[vaultId] = vault;

        public static IVaultItem GetVault(VaultId vaultId) => Items.TryGetValue(vaultId, out var vault) ? vault : null;
    }
}
