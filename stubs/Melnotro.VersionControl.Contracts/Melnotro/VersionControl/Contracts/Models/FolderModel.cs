// Stand-in for the host's version-control contract Melnotro.VersionControl.Contracts.Models.FolderModel: a folder row of the version-control views.
using System.Collections.Generic;

namespace Melnotro.VersionControl.Contracts.Models
{
    public class FolderModel
    {
        public string Path { get; set; }
        public List<FolderModel> Folders { get; } = new List<FolderModel>();
    }
}
