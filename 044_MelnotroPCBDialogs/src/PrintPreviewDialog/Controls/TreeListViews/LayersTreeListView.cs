/*
 * Shows a hierarchical layer source as one flat, observable row list used as ItemsSource, where
 * each expanded LayerTreeNode is followed directly by its visible descendants. Setting
 * HierarchicalItemSource clears everything and builds the top level under a hidden root.
 * ILayerCollectionTreeItem data supplies children through Layers, and IGroupLayerSourceCollection
 * data becomes one child node per group. SetIsExpanded, InsertNewNode and DropChildrenRows keep
 * row positions in step with the node tree. Search filters rows by setting each node's Visibility,
 * and SelectedItem changes are mirrored into SelectedNode as the node's Data.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Melnotro.Controls.Wpf;
using Melnotro.PCB.Dialogs.PrintPreviewDialog.Controls.TreeListViews.Contracts;

namespace Melnotro.PCB.Dialogs.PrintPreviewDialog.Controls.TreeListViews
{
    public class LayersTreeListView : Melnotro.Controls.Wpf.ListView, ISearchable
    {
        /// <summary>
        /// The displayed rows in order. A node's index here is the starting point of all insert and
        /// remove arithmetic.
        /// </summary>
        private readonly ObservableCollectionEx<LayerTreeNode> treeViewListNodes;
        /// <summary>
        /// Hidden root with null data that is never added to the rows. IndexOf returns -1 for it,
        /// so inserts after it start at row 0.
        /// </summary>
        private readonly LayerTreeNode internalTreeViewListRoot;

        public static readonly DependencyProperty HierarchicalItemSourceProperty = DependencyProperty.Register(nameof(HierarchicalItemSource), 
            typeof(IEnumerable), typeof(LayersTreeListView), new PropertyMetadata(null, OnHierarchicalSourceChanged));

        public static readonly DependencyProperty SelectedNodeProperty = DependencyProperty.Register(nameof(SelectedNode),
            typeof(object), typeof(LayersTreeListView), new PropertyMetadata(null));
        public static readonly DependencyProperty SearchTextProperty = DependencyProperty.Register(nameof(SearchText),
            typeof(string), typeof(LayersTreeListView), new PropertyMetadata(null, OnSearchTextChanged));
        
        public LayersTreeListView()
        {
            treeViewListNodes = new ObservableCollectionEx<LayerTreeNode>();
            internalTreeViewListRoot = new LayerTreeNode(this, null);

            ItemsSource = treeViewListNodes;
            ItemContainerGenerator.StatusChanged += OnContainerChangeStatus;
        }
        
        private static void OnSearchTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is LayersTreeListView layersTreeListView)
            {
                layersTreeListView.Search(e.NewValue?.ToString());
            }
        }

        public string SearchText
        {
            get => (string) GetValue(SearchTextProperty);
            set => SetValue(SearchTextProperty, value);
        }

        public object SelectedNode
        {
            get => GetValue(SelectedNodeProperty);
            set => SetValue(SelectedNodeProperty, value);
        }

        public IEnumerable HierarchicalItemSource
        {
            get => (IEnumerable)GetValue(HierarchicalItemSourceProperty);
            set => SetValue(HierarchicalItemSourceProperty, value);
        }

        private static void OnHierarchicalSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is LayersTreeListView listView))
            {
                return;
            }

            // Rows and the root's children are cleared before rebuilding, so replacing the source
            // leaves no stale nodes. A null source leaves the list empty.
            listView.ClearNodes();
            if (e.NewValue != null)
            {
                listView.CreateHierarchy();
            }
        }

        public void CreateHierarchy()
        {
            CreateHierarchy(internalTreeViewListRoot);
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new TreeListViewItem();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is TreeListViewItem;
        }

        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            if (element is TreeListViewItem treeListViewItem)
            {
                if (item is LayerTreeNode treeVievListNode)
                {
                    // The base preparation receives the node's Data rather than the node itself,
                    // while the node is kept on the container for later use.
                    base.PrepareContainerForItemOverride(element, treeVievListNode.Data);
                    treeListViewItem.Node = treeVievListNode;

                    // Search hides a row by changing its node's Visibility, which reaches the
                    // container through this binding.
                    treeListViewItem.SetBinding(VisibilityProperty, nameof(LayerTreeNode.Visibility));

                    // Non-selectable nodes, such as the header nodes CreateChildrenNodes adds,
                    // cannot take keyboard focus.
                    if (!treeVievListNode.IsSelectable)
                    {
                        treeListViewItem.Focusable = false;
                    }
                }
            }
        }

        private void OnContainerChangeStatus(object sender, EventArgs e)
        {
            if (ItemContainerGenerator.Status == GeneratorStatus.ContainersGenerated && pendingFocusTreeListNode != null)
            {
                pendingFocusTreeListNode = null;
            }
        }

        private void CreateHierarchy(LayerTreeNode root)
        {
            // For the hidden root this is HierarchicalItemSource and rootRowIndex is -1, so the
            // top-level rows begin at index 0.
            var children = GetChildren(root);
            if (children != null)
            {
                var rootRowIndex = treeViewListNodes.IndexOf(root);
                root.ChildrenSource = children as INotifyCollectionChanged;

                var treeListViewNodes = new List<LayerTreeNode>();

                foreach (var child in children)
                {
                    var childNode = new LayerTreeNode(this, child);
                    // A group-source child gets one sub-node per group, attached beneath it but
                    // not inserted as rows here. They are collected for the expansion pass at the
                    // end.
                    if(child is IGroupLayerSourceCollection groupLayerSource)
                    {
                        var groups = CreateSubGroups(childNode, groupLayerSource);
                        treeListViewNodes.AddRange(groups);
                    }
                    else
                    {
                        childNode.HasChildren = HasChildren(childNode); 
                    }

                    root.Children.Add(childNode);
                }

                using(treeViewListNodes.DeclareSuppressChangeEventsBlock())
                {
                    for (int i = root.Children.Count - 1; i >= 0; i--)
                    {
                        // Inserting in reverse at one fixed index keeps source order: for A, B, C
                        // the inserts C, B, A at index 0 give A, B, C.
                        treeViewListNodes.Insert(rootRowIndex + 1, root.Children[i]);
                    }
                }

                // The loop walks a snapshot, so rows inserted while nodes are being expanded are
                // not visited by it.
                foreach (var treeViewListNode in treeViewListNodes.ToArray())
                {
                    treeViewListNode.IsExpanded = true;
                }

                foreach(var node in treeListViewNodes)
                {
                    node.IsExpanded = true;
                }
            }
        }

        private List<LayerTreeNode> CreateSubGroups(LayerTreeNode child, IGroupLayerSourceCollection groupSource)
        {
            var createdSubgroups = new List<LayerTreeNode>();
            var groups = groupSource.GetGroups();
            child.HasChildren = groups.Length > 0;
            foreach(var groupInfo in groups )
            {
                // Each group node's data is the layer set returned for that group, and the nodes
                // of hidden groups are flagged IsStealthy.
                var childGroupNode = new LayerTreeNode(this, groupSource.GetLayersForGroup(groupInfo));
                if (groupSource.AreGroupsHidden)
                {
                    childGroupNode.IsStealthy = true;
                }
                createdSubgroups.Add(childGroupNode);
                child.Children.Add(childGroupNode);
            }

            return createdSubgroups;
        }

        /// <summary>
        /// The hidden root always counts as a parent. Any other node counts only when its data is
        /// an ILayerCollectionTreeItem.
        /// </summary>
        private bool HasChildren(LayerTreeNode root)
        {
            if (root == internalTreeViewListRoot)
            {
                return true;
            }

            return root.Data is ILayerCollectionTreeItem;
        }

        private IEnumerable GetChildren(LayerTreeNode treeListNode)
        {
            if (treeListNode == internalTreeViewListRoot)
            {
                return HierarchicalItemSource;
            }

            // Any other data yields null, which callers treat as having no children.
            return (treeListNode.Data as ILayerCollectionTreeItem)?.Layers;
        }

        public ObservableCollectionEx<LayerTreeNode> Nodes => treeViewListNodes;

        private LayerTreeNode pendingFocusTreeListNode;
        public LayerTreeNode PendingFocusNode
        {
            get => pendingFocusTreeListNode;
            set => pendingFocusTreeListNode = value;
        }

        private void ClearNodes()
        {
            // Both the rows and the node tree under the root are emptied, so the next build starts
            // from nothing.
            treeViewListNodes.Clear();

            internalTreeViewListRoot.Children.Clear();
        }

        public void SetIsExpanded(LayerTreeNode layerTreeNode, bool value)
        {
            if (value)
            {
                // The first expansion builds the child nodes. IsExpanded is set before
                // CreateChildrenNodes because that method inserts rows only for an expanded node.
                // Later expansions reuse the built children and only reinsert their rows.
                if (!layerTreeNode.IsExpandedOnce)
                {
                    layerTreeNode.IsExpandedOnce = true;
                    layerTreeNode.AssignIsExpanded(true);
                    CreateChildrenNodes(layerTreeNode);
                }
                else
                {
                    layerTreeNode.AssignIsExpanded(true);
                    CreateChildrenRows(layerTreeNode);
                }
            }
            else
            {
                // Collapsing removes the descendant rows but keeps the child nodes for the next
                // expansion.
                DropChildrenRows(layerTreeNode, false);
                layerTreeNode.AssignIsExpanded(false);
            }
        }

        /// <summary>
        /// Builds child nodes from GetChildren and, when the node is expanded and already has a
        /// row, inserts them right after it. A group source gets new group nodes only when
        /// restoreGroups is true.
        /// </summary>
        public void CreateChildrenNodes(LayerTreeNode layerTreeNode, bool restoreGroups = false)
        {
            var children = GetChildren(layerTreeNode);
            if (children != null)
            {
                var treeNodeRowIndex = treeViewListNodes.IndexOf(layerTreeNode);
                layerTreeNode.ChildrenSource = children as INotifyCollectionChanged;

                bool isGroupSource = layerTreeNode.Data is IGroupLayerSourceCollection;
                // A non-group item with a header gets a non-selectable header node wrapping its
                // own data as its first child.
                if(!isGroupSource && layerTreeNode.Data is ILayerTreeWithHeader headerItem)
                {
                    var headerNode = new LayerTreeNode(this, new LayersTreeListHeader(layerTreeNode.Data)) { HasChildren = false};
                    layerTreeNode.Children.Add(headerNode);
                    headerNode.IsSelectable = false;
                }

                if(isGroupSource)
                {
                    if(restoreGroups)
                    {
                        CreateSubGroups(layerTreeNode, (IGroupLayerSourceCollection)layerTreeNode.Data);
                    }
                }
                else
                {
                    foreach (var child in children)
                    {
                        var childNode = new LayerTreeNode(this, child);
                        childNode.HasChildren = HasChildren(childNode);
                        layerTreeNode.Children.Add(childNode);
                    }
                }

                if (layerTreeNode.IsExpanded && treeNodeRowIndex >= 0)
                {
                    var childrenArray = layerTreeNode.Children.ToArray();
                    using (treeViewListNodes.DeclareSuppressChangeEventsBlock())
                    {
                        for (int i = childrenArray.Length - 1; i >= 0; i--)
                        {
                            // Reverse insertion at one index keeps child order, and stealthy
                            // children are expanded as they are inserted.
                            treeViewListNodes.Insert(treeNodeRowIndex + 1, childrenArray[i]);
                            if (childrenArray[i].IsStealthy)
                            {
                                if (!childrenArray[i].IsExpanded)
                                {
                                    childrenArray[i].IsExpanded = true;
                                }
                            }
                        }
                    }
                }    

            }
        }

        /// <summary>
        /// Reinserts the already-built visible descendants from AllVisibleChildren after the node.
        /// For the hidden root the index is -1 and the rows start at 0; any other node without a
        /// row is skipped.
        /// </summary>
        private void CreateChildrenRows(LayerTreeNode layerTreeNode)
        {
            var treeNodeRowIndex = treeViewListNodes.IndexOf(layerTreeNode);
            if (treeNodeRowIndex >= 0 || layerTreeNode == internalTreeViewListRoot)
            {
                var childrenArray = layerTreeNode.AllVisibleChildren.ToArray();
                using(treeViewListNodes.DeclareSuppressChangeEventsBlock())
                {
                    for (int i = childrenArray.Length - 1; i >= 0; i--)
                    {
                        treeViewListNodes.Insert(treeNodeRowIndex + 1, childrenArray[i]);
                    }
                }
            }
        }

        /// <summary>
        /// rowIndex is the parent's row, so the first child lands directly below it.
        /// </summary>
        public void InsertNewNode(LayerTreeNode parent, object data, int rowIndex, int index)
        {
            var node = new LayerTreeNode(this, data);
            // An out-of-range index appends. The row position counts each earlier sibling and the
            // child rows it shows. For example, rowIndex 4 and index 2 with collapsed siblings give row 7.
            if (index >= 0 && index < parent.Children.Count)
            {
                parent.Children.Insert(index, node);
            }
            else
            {
                index = parent.Children.Count;
                parent.Children.Add(node);
            }

            var rowPosition = rowIndex + 1;
            for (int i = 0; i < index; i++)
            {
                var sibling = parent.Children[i];
                rowPosition += 1 + sibling.VisibleChildrenCount;
            }

            treeViewListNodes.Insert(rowPosition, node);
        }

        /// <summary>
        /// Removes the node's visible descendant rows, and the node itself when removeParent is
        /// true. Example: a node at row 3 with two visible descendants and removeParent false
        /// starts at row 4, and RemoveAt(4) runs twice. With removeParent true it starts at row 3
        /// and removes three rows.
        /// </summary>
        public void DropChildrenRows(LayerTreeNode child, bool removeParent)
        {
            var treeNodeRowIndex = treeViewListNodes.IndexOf(child);
            // A node without a row is ignored, except the hidden root, whose -1 becomes 0 so its
            // rows are removed from the top.
            if (treeNodeRowIndex >= 0 || child == internalTreeViewListRoot)
            {
                var removedCount = child.VisibleChildrenCount;

                if (removeParent)
                {
                    removedCount++;
                }
                else
                {
                    treeNodeRowIndex++;
                }

                using(treeViewListNodes.DeclareSuppressChangeEventsBlock())
                {
                    for (int i = 0; i < removedCount; i++)
                    {
                        treeViewListNodes.RemoveAt(treeNodeRowIndex);
                    }
                }
            }
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.Property?.Name == nameof(SelectedItem))
            {
                // SelectedNode holds the data object, not the node; a selection that is not a
                // LayerTreeNode gives null.
                SelectedNode = (SelectedItem as LayerTreeNode)?.Data;
            }

            base.OnPropertyChanged(e);
        }

        /// <summary>
        /// Makes three passes over the rows that have containers. The first resets highlighting and
        /// makes every row visible. The second collapses rows without a match, and the third shows
        /// again any header row with a visible sibling. Always returns true.
        /// </summary>
        public bool Search(string searchText)
        {
            var listItems = GetListItems();
            foreach (var listItem in listItems)
            {
                var elementsToSearch = new List<FrameworkElement>();

                elementsToSearch.AddRange(listItem.FindVisualChildren<FrameworkElement>(PanelProperties.ElementSearchable,
                    PanelProperties.AcceptElementChildrenWhileTraversingVisualTree).ToList());

                elementsToSearch.ClearHighlighting();

                listItem.Node.Visibility = Visibility.Visible;
                UpdateLayout();
            }

            if (!string.IsNullOrEmpty(searchText))
            {
                foreach (var listItem in listItems)
                {
                    var elementsToSearch = new List<FrameworkElement>();
                    elementsToSearch.AddRange(listItem.FindVisualChildren<FrameworkElement>(PanelProperties.ElementSearchable,
                        PanelProperties.AcceptElementChildrenWhileTraversingVisualTree).ToList());

                    elementsToSearch.ClearHighlighting();

                    // FilterWithHighlight marks matches in the row's searchable elements, and a
                    // row with zero matches is collapsed.
                    if (elementsToSearch.FilterWithHighlight(searchText).Count == 0)
                    {
                        listItem.Node.Visibility= Visibility.Collapsed;
                    }
                }

                // A header row collapsed by the match pass is shown again as soon as one node in
                // its parent's Nodes has a visible row. Otherwise it stays hidden.
                foreach (var pair in listItems.Where(item => item.Node?.Data is LayersTreeListHeader)
                    .Select(x => new { GroupNode = x.Node, HierarchyNode = x.Node.Parent }).ToArray())
                {
                    foreach (var layerItem in pair.HierarchyNode.Nodes)
                    {
                        if ((ItemContainerGenerator.ContainerFromItem(layerItem) as TreeListViewItem)?.Visibility == Visibility.Visible)
                        {
                            if (!(ItemContainerGenerator.ContainerFromItem(pair.GroupNode) is TreeListViewItem item))
                            {
                                break;
                            }

                            item.Node.Visibility = Visibility.Visible;
                            break;
                        }
                    }
                }
            }

            return true;
        }

        private List<TreeListViewItem> GetListItems()
        {
            // Only items whose container has been generated are returned; ContainerFromItem gives
            // null for the others, and Search skips them.
            var items = new List<TreeListViewItem>();
            foreach (LayerTreeNode nodeItem in Items)
            {
                if (!(ItemContainerGenerator.ContainerFromItem(nodeItem) is TreeListViewItem item))
                {
                    continue;
                }

                items.Add(item);
            }

            return items;
        }

        public bool CanHighlightSearchResults => true;
    }
}
