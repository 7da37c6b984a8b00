// Stand-in for DevExpress.XtraTreeList.Nodes.TreeListNode: a node of a tree list, its value a column; shown by its first value.
using System.Windows.Forms;
using DevExpress.XtraTreeList.Columns;

namespace DevExpress.XtraTreeList.Nodes
{
    public class TreeListNode : TreeNode
    {
        private readonly object[] values;

        public TreeListNode(object[] values)
            : base(values.Length > 0 ? values[0]?.ToString() : string.Empty)
        {
            this.values = values;
        }

        public TreeList TreeList => (TreeList)TreeView;

        public TreeListNodes ChildNodes => new TreeListNodes(Nodes);

        public object GetValue(TreeListColumn column)
        {
            return values[TreeList.Columns.IndexOf(column)];
        }
    }
}
