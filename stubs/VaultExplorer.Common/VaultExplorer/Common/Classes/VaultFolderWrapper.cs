// Stand-in for VaultExplorer.Common.Classes.VaultFolderWrapper: a vault folder with its Hrid and sub-folders.
using System.Collections.Generic;

namespace VaultExplorer.Common.Classes
{
    public class VaultFolderWrapper
    {
        public string Hrid { get; set; }

        public List<VaultFolderWrapper> SubFolders { get; } = new List<VaultFolderWrapper>();
    }
}
