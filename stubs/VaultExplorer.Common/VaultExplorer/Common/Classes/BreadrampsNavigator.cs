// Stand-in for VaultExplorer.Common.Classes.BreadrampsNavigator: opens a folder and lists a folder's sub-folders.
using System.Collections.Generic;
using System.Linq;

namespace VaultExplorer.Common.Classes
{
    public class BreadrampsNavigator
    {
        public VaultFolderWrapper CurrentFolder { get; private set; }

        public void OpenFolder(VaultFolderWrapper folder) => CurrentFolder = folder;

        public IEnumerable<VaultFolderWrapper> GetFolderContent(VaultFolderWrapper folder) =>
            folder?.SubFolders ?? Enumerable.Empty<VaultFolderWrapper>();
    }
}
