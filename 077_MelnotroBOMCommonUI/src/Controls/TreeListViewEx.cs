/*
 * Extends the grid tree view with two bindable facts about its root nodes: whether any of them has
 * children, and how many are not filtered out. It also adds switches for sorting and band removal.
 * The unfiltered-root count is cached, with -1 meaning stale; expanding, collapsing and each row
 * update reset it and raise a change so bindings read it again. A custom data provider can skip
 * node sorting, and the band drop target can be withheld.
 */
using System.Linq;
using Melnotro.Controls.Wpf;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.Native;
using DevExpress.Xpf.Grid.TreeList;

namespace Melnotro.BOM.Common.UI.Controls
{
    public class TreeListViewEx : GridTreeView
    {
        private bool actualHierarchyExists;

        public bool IgnoreVisualSorting { get; set; }
        public bool DisableDragRemovingBands { get; set; }

        public TreeListViewEx()
        {
            // Resetting to -1 raises PropertyChanged, and the next read counts again.
            this.NodeExpanded += (_, __) => VisibleRootItemsCount = -1;
            this.NodeCollapsed += (_, __) => VisibleRootItemsCount = -1;
        }

        public bool ActualHierarchyExists
        {
            get { return actualHierarchyExists; }
            private set
            {
                actualHierarchyExists = value;
                base.RaisePropertyChanged(nameof(ActualHierarchyExists));
            }
        }

        private int visibleRootItemsCount = -1;


        public int VisibleRootItemsCount
        {
            get
            {
                if (visibleRootItemsCount >= 0)
                {
                    return visibleRootItemsCount;
                }
                // Counts only top-level nodes whose IsFiltered is false and stores the result
                // without raising a change; for example, five roots with two filtered give 3.
                return visibleRootItemsCount = Nodes.Count(n => !n.IsFiltered);
            }
            private set
            {
                visibleRootItemsCount = value;
                this.RaisePropertyChanged(nameof(VisibleRootItemsCount));
            }
        }

        protected override DataViewBehavior CreateViewBehavior()
        {
            return new GridTableViewBehaviorEx(this);
        }

        protected override void UpdateRows()
        {
            base.UpdateRows();
            // Checked after the base update so it reflects the rebuilt root nodes.
            this.ActualHierarchyExists = Nodes.Any(n => n.HasChildren);
            VisibleRootItemsCount = -1;
        }

        private class TreeListDataProviderNreWorkaround : TreeListDataProvider
        {
            public TreeListDataProviderNreWorkaround(TreeListView view) : base(view)
            {
            }

            protected override void SortNodes(TreeListNode parentNode, bool recursive = true)
            {
                // With IgnoreVisualSorting set, no nodes are reordered; the current item is
                // scrolled into view instead.
                if ((this.View as TreeListViewEx)?.IgnoreVisualSorting == true)
                {
                    var currentItem = this.View.DataControl.CurrentItem;
                    if (currentItem != null)
                    {
                        this.View.ScrollIntoView(currentItem);
                    }
                    return;
                }
                // A null parent node returns here before the base sort is reached.
                if (parentNode == null)
                {
                    return;
                }
                base.SortNodes(parentNode, recursive);
            }
        }

        protected override TreeListDataProvider CreateDataProvider()
        {
            return new TreeListDataProviderNreWorkaround(this);
        }

        protected override IDropTarget CreateEmptyBandDropTarget()
        {
            var res = base.CreateEmptyBandDropTarget();
            // Withholding the RemoveBandDropTarget stops bands from being removed by dragging them
            // away; any other target is returned unchanged.
            if (this.DisableDragRemovingBands && res is RemoveBandDropTarget)
            {
                return null;
            }
            return res;
        }
    }
}
