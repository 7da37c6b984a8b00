// Stand-in for the host's version-control contract Melnotro.VersionControl.Contracts.Models.FileModel: a file row of the version-control views.
using System.Windows.Media.Imaging;
using RT_VcsInterfaces;

namespace Melnotro.VersionControl.Contracts.Models
{
    public class FileModel
    {
        public string File { get; set; }
        public string Kind { get; set; }
        public string FullName { get; set; }
        public bool IsHidden { get; set; }
        public bool IsDocumentInProject { get; set; }
        public string StatusString { get; set; }
        public TVCSStatusSet Status { get; set; }
        public BitmapImage Icon { get; set; }
        public bool IsModified { get; set; }
        public bool IsFocusedDocument { get; set; }
    }
}
