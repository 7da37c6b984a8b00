// Stand-in for the host's Melnotro.Edp.Classes.DataHelpers.VaultHelperService: item revisions read from the connected server's vault.
using System.Linq;
using Rt_EDMS;

namespace Melnotro.Edp.Classes.DataHelpers
{
    public class VaultHelperService
    {
        // The revision id names the revision; the vault looks it up by its GUID.
        public IULB_ItemRevision GetItemRevisionByGuid(string itemGuid, string revisionGuid)
        {
            var vault = DXP.Edms.GetDxpServerManager()?.GetEnterpriseVault();
            return vault?.GetItemRevisionsByGUID(revisionGuid, new TEDMS_VaultFlags(), null, null)
                ?.GetItemRevisions()?.GetEnumerable()?.FirstOrDefault();
        }
    }
}
