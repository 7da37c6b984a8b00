// Stand-in for the host's Melnotro.Edp.Classes.DataHelpers.VaultHelperService: item revisions read from the connected server's vault.
using System.Linq;
using Melnotro.Edp.Interfaces.DataHelpers;
using Rt_EDMS;

namespace Melnotro.Edp.Classes.DataHelpers
{
    public class VaultHelperService : IVaultHelperService
    {
        public void ShowInVaultExplorer(string vaultGuid, string itemGuid, string revisionGuid) { }

        // No revision chooser in this stand-in: the ids stay as they are.
        public bool ChooseRevision(ref string vaultGuid, ref string itemGuid, ref string revisionGuid, string contentTypeGuid) => false;

        public IEDMS_VaultManager GetVaultManager() => EDP.Utils.GetVaultManager();

        // The revision id names the revision; the vault looks it up by its GUID.
        public IULB_ItemRevision GetItemRevisionByGuid(string itemGuid, string revisionGuid)
        {
            var vault = DXP.Edms.GetDxpServerManager()?.GetEnterpriseVault();
            return vault?.GetItemRevisionsByGUID(revisionGuid, new TEDMS_VaultFlags(), null, null)
                ?.GetItemRevisions()?.GetEnumerable()?.FirstOrDefault();
        }
    }
}
