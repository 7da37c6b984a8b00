using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Common.Contracts;
using Melnotro.Edp.Interfaces.DataHelpers;
using Melnotro.Edp.Interfaces.VaultService;
using Rt_EDMS;

namespace Melnotro.Designer.InteractiveProperties.Common.Views.Vault
{
    /// <summary>
    /// Finds the installed vaults and the vault that item revisions come from, through the host's
    /// vault manager.
    /// </summary>
    public class VaultHelper
    {
        private readonly IVaultHelperService vaultHelperService;

        public VaultHelper(IVaultHelperService vaultHelperService)
        {
            this.vaultHelperService = vaultHelperService;
        }

        private IEDMS_VaultManager VaultManager => vaultHelperService?.GetVaultManager();

        public IEnumerable<IComponentSource> GetInstalledVaults()
        {
            var vaultManager = VaultManager;
            var count = vaultManager?.GetInstalledVaultCount() ?? 0;
            for (var i = 0; i < count; i++)
            {
                var vault = vaultManager.GetInstalledVault(i);
                if (vault != null)
                {
                    yield return new VaultInfo(vault.GetVaultGUID(), vault.GetHRID());
                }
            }
        }

        /// <summary>
        /// A revision is in a vault when it names a revision of a vault that is installed.
        /// </summary>
        public bool IsInVault(IVaultItemRevision itemRevision)
        {
            return itemRevision != null
                && !string.IsNullOrEmpty(itemRevision.VaultGUID)
                && !string.IsNullOrEmpty(itemRevision.RevisionGUID)
                && VaultManager?.GetInstalledVaultByGUID(itemRevision.VaultGUID) != null;
        }

        /// <summary>
        /// The installed vault that all the revisions come from; null when they come from several
        /// vaults, from none, or from a vault that is not installed.
        /// </summary>
        public IComponentSource GetVaultInfo(List<IVaultItemRevision> itemRevisions)
        {
            var vaultGuids = itemRevisions.Select(r => r.VaultGUID).Distinct(StringComparer.OrdinalIgnoreCase).ToList();
            if (vaultGuids.Count != 1 || string.IsNullOrEmpty(vaultGuids[0]))
            {
                return null;
            }

            var vault = VaultManager?.GetInstalledVaultByGUID(vaultGuids[0]);
            return vault == null ? null : new VaultInfo(vault.GetVaultGUID(), vault.GetHRID());
        }
    }
}
