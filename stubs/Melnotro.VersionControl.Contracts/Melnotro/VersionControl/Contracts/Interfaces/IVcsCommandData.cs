// Stand-in for the host's version-control contract Melnotro.VersionControl.Contracts.Interfaces.IVcsCommandData.
using RT_ClientServerInterface;
using RT_VCSFileNames;
using RT_VcsInterfaces;

namespace Melnotro.VersionControl.Contracts.Interfaces
{
    public interface IVcsCommandData
    {
        TVcsCommand Command { get; set; }
        bool IsCopperCompareMode { get; set; }
        bool IsCheckoutSVNDBLIBWorkingFolders { get; set; }
        bool TestConnection { get; set; }
        bool SilentMode { get; set; }
        string DocumentPath { get; set; }
        IVcsFileNames FileNames { get; set; }
        IVcsProject VcsProject { get; set; }
        IDXPProject Project { get; set; }
    }
}
