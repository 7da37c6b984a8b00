// Stand-in for the host's version-control contract Melnotro.VersionControl.Contracts.Interfaces.Models.IExternalFiles: project files outside the project folder.
using System.Collections.Generic;

namespace Melnotro.VersionControl.Contracts.Interfaces.Models
{
    public interface IExternalFiles
    {
        IEnumerable<string> Files { get; }
    }
}
