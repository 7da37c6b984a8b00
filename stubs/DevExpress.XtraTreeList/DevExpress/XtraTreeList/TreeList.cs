// Stand-in for DevExpress.XtraTreeList.TreeList: a tree whose nodes hold a value a column; here a plain TreeView showing the first column.
using System.Collections.Generic;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList
{
    public class TreeList : System.Windows.Forms.TreeView
    {
        public TreeList()
        {
            Nodes = new TreeListNodes(base.Nodes);
        }

        public List<TreeListColumn> Columns { get; } = new List<TreeListColumn>();

        public new TreeListNodes Nodes { get; }

        public TreeListNode FocusedNode => SelectedNode as TreeListNode;

        /// <summary>nodeData holds the node's value for each column.</summary>
        public TreeListNode AppendNode(object nodeData, TreeListNode parentNode)
        {
            var node = new TreeListNode((object[])nodeData);
            if (parentNode == null)
                base.Nodes.Add(node);
            else
                parentNode.Nodes.Add(node);
            return node;
        }

        public void DeleteNode(TreeListNode node)
        {
            node?.Remove();
        }
    }
}
