// Stand-in for the host's version-control contract Melnotro.VersionControl.Contracts.Interfaces.ISvnDbLibCommandHandler.
using RT_VcsInterfaces;

namespace Melnotro.VersionControl.Contracts.Interfaces
{
    public interface ISvnDbLibCommandHandler
    {
        IVcsProject SVNDblibDoc_GetSVNDbLibVCSProject(string documentPath);
    }
}
