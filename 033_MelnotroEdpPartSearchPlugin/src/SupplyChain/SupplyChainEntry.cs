using Melnotro.Edp.PartSearch.Views.PartSearch.ViewModels;
using Melnotro.Edp.SupplyChain.Afs.Config;
using Melnotro.Edp.SupplyChain.Contracts;
using Melnotro.Edp.SupplyChain.Contracts.AfsInteraction;
using Melnotro.Sdk.DxpAppServer;

namespace Melnotro.Edp.PartSearch.Plugin.SupplyChain
{
    /// <summary>
    /// The supply chain as the plug-in reaches it: the part service, shared with the part search
    /// views, and the vaults of the connected server.
    /// </summary>
    internal class SupplyChainEntry
    {
        public static SupplyChainEntry Instance { get; } = new SupplyChainEntry();

        public IPartManager PartManager
        {
            get => PartSearchViewModel.PartManager;
            set => PartSearchViewModel.PartManager = value;
        }

        /// <summary>
        /// Registers the connected server's vault once; without a connection nothing is done.
        /// </summary>
        public static void EnsureVaultsInitialized()
        {
            var vault = EDP.Utils.GetDXPServerManager()?.GetEnterpriseVault();
            var serviceUrl = vault?.GetServiceURL();
            if (string.IsNullOrEmpty(serviceUrl))
            {
                return;
            }

            var vaultId = VaultId.FromGuid(vault.GetVaultGUID());
            if (Vaults.GetVault(vaultId) == null)
            {
                Vaults.Register(vaultId, new VaultItem(new VaultClient(serviceUrl, vault.GetSessionHandle)));
            }
        }

        private class VaultItem : IVaultItem
        {
            public VaultItem(VaultClient vaultClient) => VaultClient = vaultClient;

            public VaultClient VaultClient { get; }
        }
    }
}
