// Stand-in for the host's Melnotro.Edp.Classes.Vault.VaultItemService: asynchronous vault look-ups; with no vault server here it finds nothing.
using System.Threading.Tasks;
using Rt_EDMS;

namespace Melnotro.Edp.Classes.Vault
{
    /// <summary>
    /// Unlike the host's service, which asks the vault server, the latest-revision, revision-status
    /// and revision-links calls here ignore their arguments and give null or eNA at once.
    /// </summary>
    public class VaultItemService
    {
        public Task<IULB_ItemRevision> GetLatestRevisionByItemGuidAsync(string vaultGuid, string itemGuid) => Task.FromResult<IULB_ItemRevision>(null);

        public IEDMS_Vault GetVaultByGuid(string vaultGuid) => VaultUtils.GetVaultByGuid(vaultGuid);

        public IULB_ItemRevision GetLatestRevisionByItemGuid(string vaultGuid, string itemGuid) => null;

        public IULB_ItemRevision GetItemRevisionByGuid(string vaultGuid, string revisionGuid) => GetVaultByGuid(vaultGuid)?.ItemRevisionByGUID(revisionGuid);

        public Task<IULB_ItemRevision> GetItemRevisionByGuidAsync(string vaultGuid, string revisionGuid) => Task.FromResult(GetItemRevisionByGuid(vaultGuid, revisionGuid));

        public Task<Melnotro.Edp.Interfaces.VaultItemRevisionStatus> GetItemRevisionStatusAsync(string vaultGuid, IULB_ItemRevision itemRevision) => Task.FromResult(Melnotro.Edp.Interfaces.VaultItemRevisionStatus.eNA);

        /// <summary>The vault's answer for the item, holding its revisions; null when the vault is not installed.</summary>
        public Task<IULB_ItemsResult> GetItemsByGUID(string vaultGuid, string itemGuid) => Task.FromResult(GetVaultByGuid(vaultGuid)?.GetItemsByGUID(itemGuid, default, default, null, null));

        public Task<Melnotro.Edp.Interfaces.VaultItemRevisionStatus> GetItemRevisionStatusAsync(string vaultGuid, IULB_ItemRevision itemRevision, IULB_ItemsResult item) => GetItemRevisionStatusAsync(vaultGuid, itemRevision);

        public Task<IULB_ItemRevisionLinksResult> GetItemRevisionLinksAsync(string vaultGuid, string parentRevisionGuid) => Task.FromResult<IULB_ItemRevisionLinksResult>(null);
    }
}
