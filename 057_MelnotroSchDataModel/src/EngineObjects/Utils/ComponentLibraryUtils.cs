using RT_ComponentSearch;
using Rt_EDMS;

namespace Melnotro.Sch.DataModel.EngineObjects.Utils
{
    public static partial class ComponentLibraryUtils
    {
        /// <summary>
        /// Opens the component picker on the content vault, preselecting the item and revision when
        /// they are given, and hands out the vault manager, the vault and the picked revision.
        /// Returns false when the vault is not installed or nothing is picked.
        /// </summary>
        public static bool ChooseComponentFromContentVault(string vaultGuid, string itemGuid, string revisionGuid,
            out IEDMS_VaultManager vaultManager, out IEDMS_Vault vault, out IULB_ItemRevision itemRevision)
        {
            itemRevision = null;
            vaultManager = EDP.Utils.GetVaultManager();
            vault = vaultManager?.GetInstalledVaultByGUID(vaultGuid);
            if (vault == null)
            {
                return false;
            }
            if (!ChooseComponentFromEnterpriseVault(vaultGuid, itemGuid, revisionGuid, out TComponentSearchResult componentSearchResult))
            {
                return false;
            }
            itemRevision = componentSearchResult?.ManagedComponent?.ItemRevision;
            return itemRevision != null;
        }
    }
}
