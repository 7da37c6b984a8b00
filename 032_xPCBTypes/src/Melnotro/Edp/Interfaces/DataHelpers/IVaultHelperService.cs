/*
 * Declares vault helpers addressed by GUID strings: showing an item revision, letting the user
 * choose a revision, and getting the vault manager or a revision object.
 */
using Rt_EDMS;

namespace Melnotro.Edp.Interfaces.DataHelpers
{
    /// <summary>
    /// Provides some common helper functions for working Vault.
    /// </summary>
    public interface IVaultHelperService
    {
        void ShowInVaultExplorer(string vaultGuid, string itemGuid, string revisionGuid);

        /// <summary>
        /// The three GUIDs are passed by ref, so the chosen values are written back to the caller's
        /// variables.
        /// </summary>
        bool ChooseRevision(ref string vaultGuid, ref string itemGuid, ref string revisionGuid, string contentTypeGuid);

        IEDMS_VaultManager GetVaultManager();

        IULB_ItemRevision GetItemRevisionByGuid(string vaultGuid, string revisionGuid);
    }
}
