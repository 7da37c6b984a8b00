// Stand-in for the host SDK's Melnotro.Sdk.DxpAppServer.VaultItem: an item of the vault and its revisions.
using System.Collections.Generic;

namespace Melnotro.Sdk.DxpAppServer
{
    public class VaultItem
    {
        public string GUID { get; set; }

        public string FolderGUID { get; set; }

        public List<VaultItemRevision> Revisions { get; set; } = new List<VaultItemRevision>();
    }
}
