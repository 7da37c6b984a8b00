// Stand-in for DevExpress.Xpf.Grid.TreeListNode: a node of a tree view.
using System.Collections.Generic;

namespace DevExpress.Xpf.Grid
{
    public class TreeListNode
    {
        public List<TreeListNode> Nodes { get; } = new List<TreeListNode>();

        public bool HasChildren => Nodes.Count > 0;

        public bool IsFiltered { get; set; }

        public object Content { get; set; }

        public int RowHandle { get; set; }
    }
}
