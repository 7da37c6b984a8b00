// Stand-in for DevExpress.Xpf.Grid.TreeListView: a tree of root nodes that expand and collapse.
using System;
using System.Collections.Generic;
using DevExpress.Xpf.Grid.TreeList;

namespace DevExpress.Xpf.Grid
{
    public class TreeListView : DataViewBase
    {
        public event EventHandler<TreeListNodeEventArgs> NodeExpanded;

        public event EventHandler<TreeListNodeEventArgs> NodeCollapsed;

        public List<TreeListNode> Nodes { get; } = new List<TreeListNode>();

        public void ExpandNode(TreeListNode node) => NodeExpanded?.Invoke(this, new TreeListNodeEventArgs(node));

        public void CollapseNode(TreeListNode node) => NodeCollapsed?.Invoke(this, new TreeListNodeEventArgs(node));

        protected virtual TreeListDataProvider CreateDataProvider() => new TreeListDataProvider(this);
    }
}
