// Stand-in for the host's version-control contract Melnotro.VersionControl.Contracts.Interfaces.Models.IVcsProjectInfo.
namespace Melnotro.VersionControl.Contracts.Interfaces.Models
{
    public interface IVcsProjectInfo
    {
        string ProjectFolder { get; }
        string ProjectFullPath { get; }
    }
}
