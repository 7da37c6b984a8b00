// Stand-in for DevExpress.XtraTreeList.Nodes.TreeListNodes: the nodes of a tree list level.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraTreeList.Nodes
{
    public class TreeListNodes : IEnumerable<TreeListNode>
    {
        private readonly TreeNodeCollection nodes;

        public TreeListNodes(TreeNodeCollection nodes)
        {
            this.nodes = nodes;
        }

        public TreeListNode this[int index] => (TreeListNode)nodes[index];

        public void Clear() => nodes.Clear();

        public IEnumerator<TreeListNode> GetEnumerator() => nodes.Cast<TreeListNode>().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
