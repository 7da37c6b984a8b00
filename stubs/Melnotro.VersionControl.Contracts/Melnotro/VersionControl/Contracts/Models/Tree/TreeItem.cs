// Stand-in for the host's version-control contract Melnotro.VersionControl.Contracts.Models.Tree.TreeItem: a file or folder of the version-control trees.
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media.Imaging;

namespace Melnotro.VersionControl.Contracts.Models.Tree
{
    public class TreeItem
    {
        public string Name { get; set; }
        public string FullPath { get; set; }
        public List<TreeItem> ChildItems { get; set; } = new List<TreeItem>();
        public BitmapImage Icon { get; set; }
        public string Status { get; set; }
        public int SortPriority { get; set; }
        public bool IsFile { get; set; }
        public bool IsInProject { get; set; }
        public bool? IsChecked { get; set; }
        public bool IsExpanded { get; set; }

        /// <summary>The item, then its descendants depth first.</summary>
        public IEnumerable<TreeItem> SelfAndDescendants() => new[] { this }.Concat(ChildItems.SelectMany(i => i.SelfAndDescendants()));
    }
}
