// Stand-in for the host's Melnotro.Edp.Classes.Vault.VaultItemService: asynchronous vault look-ups; with no vault server here it finds nothing.
using System.Threading.Tasks;
using Rt_EDMS;

namespace Melnotro.Edp.Classes.Vault
{
    public class VaultItemService
    {
        public Task<IULB_ItemRevision> GetLatestRevisionByItemGuidAsync(string vaultGuid, string itemGuid) => Task.FromResult<IULB_ItemRevision>(null);

        public Task<IULB_ItemRevision> GetItemRevisionByGuidAsync(string vaultGuid, string revisionGuid) => Task.FromResult<IULB_ItemRevision>(null);

        public Task<IULB_ItemRevisionLinksResult> GetItemRevisionLinksAsync(string vaultGuid, string parentRevisionGuid) => Task.FromResult<IULB_ItemRevisionLinksResult>(null);
    }
}
