// Stand-in for the host's version-control contract Melnotro.VersionControl.Contracts.Interfaces.IStorageManagerCommandProxy.
using RT_VCSFileNames;
using RT_VcsInterfaces;

namespace Melnotro.VersionControl.Contracts.Interfaces
{
    public interface IStorageManagerCommandProxy
    {
        IVcsFileNames GetSelectedFolders();
        IVcsFileNames GetSelectedObjects();
        IVcsProject GetFocusedVcsProject();
    }
}
