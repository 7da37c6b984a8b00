// Stand-in for the host's version-control contract Melnotro.VersionControl.Contracts.Models.VcsCommandData.
using Melnotro.VersionControl.Contracts.Interfaces;
using RT_ClientServerInterface;
using RT_VCSFileNames;
using RT_VcsInterfaces;

namespace Melnotro.VersionControl.Contracts.Models
{
    public class VcsCommandData : IVcsCommandData
    {
        public TVcsCommand Command { get; set; }
        public bool IsCopperCompareMode { get; set; }
        public bool IsCheckoutSVNDBLIBWorkingFolders { get; set; }
        public bool TestConnection { get; set; }
        public bool SilentMode { get; set; }
        public string DocumentPath { get; set; }
        public IVcsFileNames FileNames { get; set; }
        public IVcsProject VcsProject { get; set; }
        public IDXPProject Project { get; set; }
    }
}
