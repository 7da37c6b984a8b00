// Stand-in for the host's version-control contract Melnotro.VersionControl.Contracts.Interfaces.ViewModels.IAddProjectToVcsViewModel.
using System.Collections.Generic;
using Melnotro.VersionControl.Contracts.Interfaces.Models;
using RT_VCSFileNames;

namespace Melnotro.VersionControl.Contracts.Interfaces.ViewModels
{
    public interface IAddProjectToVcsViewModel
    {
        IReadOnlyCollection<IVcsProjectInfo> Projects { get; set; }
        string Comment { get; set; }
        bool IsKeepCheckedOut { get; set; }
        IVcsFileNames GetSelectedFiles();
    }
}
