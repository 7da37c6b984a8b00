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

        public RowsContainer RootRowsContainer { get; } = new RowsContainer();

        /// <summary>Row elements by handle, as the view has laid them out.</summary>
        public Dictionary<int, System.Windows.FrameworkElement> RowElements { get; } = new Dictionary<int, System.Windows.FrameworkElement>();

        public bool AllowScrollToFocusedRow { get; set; }

        public double IndicatorWidth { get; set; }

        public double ActualIndicatorWidth => IndicatorWidth;

        public System.Windows.FrameworkElement ScrollContentPresenter { get; set; }

        public System.Windows.FrameworkElement GetRowElementByRowHandle(int rowHandle) => RowElements.TryGetValue(rowHandle, out var element) ? element : null;

        /// <summary>
        /// ExpandNode and CollapseNode here only raise the event and leave the node's state
        /// unchanged. DevExpress actually expands or collapses the node.
        /// </summary>
        public void ExpandNode(TreeListNode node) => NodeExpanded?.Invoke(this, new TreeListNodeEventArgs(node));

        public void CollapseNode(TreeListNode node) => NodeCollapsed?.Invoke(this, new TreeListNodeEventArgs(node));

        protected virtual TreeListDataProvider CreateDataProvider() => new TreeListDataProvider(this);
    }
}
