/*
 * Node of a hierarchical layer tree that LayersTreeListView shows as flat rows. Each node holds
 * its data, its parent and its index among its siblings; LayerTreeNodeCollection keeps parent and
 * index in step. A node can watch a ChildrenSource collection. It mirrors adds and removals
 * through the tree view's InsertNewNode and DropChildrenRows. Replace, Move and Reset cause a full
 * rebuild that keeps visibility, expansion and selection. Navigation properties walk the expanded
 * tree in display order; these drive AllVisibleChildren and VisibleChildrenCount.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using Melnotro.Controls.Wpf;

namespace Melnotro.PCB.Dialogs.PrintPreviewDialog.Controls.TreeListViews
{
    public class LayerTreeNode : NotifyPropertyChangedBase
    {
        private readonly LayersTreeListView treeListView;
        private bool isExpanded;
        /// <summary>
        /// The source collection currently observed; a node listens to at most one at a time.
        /// </summary>
        INotifyCollectionChanged childrenSource;
        private Visibility visibility;
        private bool isStealthy;

        public LayerTreeNode(LayersTreeListView treeListView, object data = null)
        {
            Data = data;
            this.treeListView = treeListView;
            Children = new LayerTreeNodeCollection(this);
            // Nodes wraps Children as a read-only view, so it reflects later changes to Children.
            Nodes = new ReadOnlyCollection<LayerTreeNode>(Children);
            IsSelectable = true;
        }

        public LayersTreeListView Tree => treeListView;

        public LayerTreeNode Parent { get; set; }

        public int Index { get; set; }

        public object Data { get; }

        public bool IsSelectable { get; set; }

        public bool IsStealthy
        {
            get { return this.isStealthy; }
            set
            {
                // Visibility is collapsed before the flag is set, because once the flag is on the
                // Visibility setter ignores every change. Clearing the flag later does not restore
                // visibility.
                if (value)
                {
                    Visibility = Visibility.Collapsed;
                }
                this.isStealthy = value;
            }
        }

        public Visibility Visibility
        {
            get
            {
                return this.visibility;
            }
            set
            {
                // While stealthy, visibility stays frozen and no change notification is raised.
                if (IsStealthy)
                {
                    return;
                }
                this.visibility = value;
                OnPropertyChanged("Visibility");
            }
        }

        public INotifyCollectionChanged ChildrenSource
        {
            get { return childrenSource; }
            set
            {
                // The handler is detached from the old source before attaching to the new one, so
                // a node never reacts to two sources; assigning null just stops listening.
                if (childrenSource != null)
                {
                    childrenSource.CollectionChanged -= ChildrenChanged;
                }
                childrenSource = value;
                if (childrenSource != null)
                {
                    childrenSource.CollectionChanged += ChildrenChanged;
                }
            }
        }

        private void ChildrenChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    if (e.NewItems != null)
                    {
                        // Items are inserted at consecutive positions; for example, three new
                        // items with NewStartingIndex 2 go in at 2, 3 and 4.
                        var insertIndex = e.NewStartingIndex;
                        // This node's position in the tree view's flat node list, passed so the
                        // new rows can be placed relative to it.
                        var firstIndex = treeListView.Nodes.IndexOf(this);
                        foreach (var item in e.NewItems)
                        {
                            treeListView.InsertNewNode(this, item, firstIndex, insertIndex);
                            insertIndex++;
                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    // A removal whose index is not below the current child count is ignored.
                    if (Children.Count > e.OldStartingIndex)
                    {
                        RemoveChildAt(e.OldStartingIndex);
                    }
                    break;
                case NotifyCollectionChangedAction.Replace:
                case NotifyCollectionChangedAction.Move:
                case NotifyCollectionChangedAction.Reset:
                    // The selected node's data is captured now, because the rebuild replaces the
                    // node objects and selection can only be restored by matching data.
                    var selectedData = (treeListView.SelectedItem as LayerTreeNode)?.Data;
                    
                    // BeginInit and EndInit bracket the rebuild; the finally block runs EndInit
                    // even when the break below leaves the switch early.
                    treeListView.BeginInit();
                    try
                    {
                        // Each data item's visibility is recorded, keeping the first entry when
                        // the same data appears twice.
                        var visibilityTable = new Dictionary<object, Visibility>();
                        for (var i = 0; i < Nodes.Count; i++)
                        {
                            if (!visibilityTable.ContainsKey(Nodes[i].Data))
                            {
                                visibilityTable.Add(Nodes[i].Data, Nodes[i].Visibility);
                            }
                        }

                        // Group identities are compared case-insensitively when re-expanding.
                        var groupsToExpand = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase);
                        while (Children.Count > 0)
                        {
                            // Every child is removed from the front, and the identity of each
                            // expanded group node is recorded on the way.
                            var node = RemoveChildAt(0);
                            if (node.IsExpanded && node.Data is Contracts.IGroupLayerCollection group && !groupsToExpand.Contains(group.Identity))
                            {
                                groupsToExpand.Add(group.Identity);
                            }
                        }
                        // New child nodes are built from the data; the flag says whether this
                        // node's data is a group layer source collection.
                        treeListView.CreateChildrenNodes(this, Data is Contracts.IGroupLayerSourceCollection);

                        for (var i = 0; i < Children.Count; i++)
                        {
                            if (visibilityTable.ContainsKey(Children[i].Data))
                            {
                                Children[i].Visibility = visibilityTable[Children[i].Data];
                            }
                        }

                        // The whole tree is searched, not just this node's children, for the first
                        // node whose data equals the captured selection.
                        var selectionNode = treeListView.Nodes.FirstOrDefault(x => Equals(x.Data, selectedData));
                        treeListView.SelectedItem = selectionNode;

                        foreach (var node in Children.Where(node => node.Data is Contracts.IGroupLayerCollection group && groupsToExpand.Contains(group.Identity)))
                        {
                            node.IsExpanded = true;
                        }

                        // With no match, PendingFocusNode is left as it was.
                        if (selectionNode == null)
                        {
                            break;
                        }
                        treeListView.PendingFocusNode = selectionNode;

                    }
                    finally
                    {
                        treeListView.EndInit();
                    }
                    
                    break;
            }

            // HasChildren is recomputed after every kind of change, and IsExpandable is refreshed
            // because it depends on it.
            HasChildren = Children.Count > 0;
            OnPropertyChanged("IsExpandable");
        }

        public Collection<LayerTreeNode> Children { get; }

        public ReadOnlyCollection<LayerTreeNode> Nodes { get; }

        public bool HasChildren { get; set; }

        public bool IsExpandedOnce { get; set; }

        /// <summary>
        /// True when children are known to exist but the node has not yet been expanded, or when
        /// child nodes are present. For example, HasChildren true with IsExpandedOnce false gives
        /// true even with no nodes.
        /// </summary>
        public bool IsExpandable => (HasChildren && !IsExpandedOnce) || Nodes.Count > 0;

        public bool IsExpanded
        {
            get { return this.isExpanded; }
            set
            {
                // The setter does not write the field; the tree view does the expanding, and the
                // field is only written through AssignIsExpanded.
                if (value != IsExpanded)
                {
                    this.treeListView.SetIsExpanded(this, value);
                    OnPropertyChanged("IsExpanded");
                    OnPropertyChanged("IsExpandable");
                }
            }
        }

        /// <summary>
        /// A node without a parent has level -1, so its children are at 0 and grandchildren at 1.
        /// </summary>
        public int Level => Parent != null ? Parent.Level + 1 : -1;

        public LayerTreeNode NextNode
        {
            get
            {
                if (Parent != null)
                {
                    // Relies on Index matching the node's position in its parent, which
                    // LayerTreeNodeCollection maintains.
                    var thisNodeIndexInParent = Index;
                    if ((thisNodeIndexInParent) < Parent.Nodes.Count - 1)
                    {
                        return Parent.Nodes[thisNodeIndexInParent + 1];
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Climbs the ancestors until one has a next sibling; null when the node is in the last
        /// branch of the tree.
        /// </summary>
        internal LayerTreeNode BottomNode => Parent?.NextNode ?? Parent?.BottomNode;

        /// <summary>
        /// Pre-order step through expanded nodes: first child if expanded, else next sibling, else
        /// the next sibling of the nearest ancestor that has one.
        /// </summary>
        public LayerTreeNode NextVisibleNode
        {
            get
            {
                if (IsExpanded && Nodes.Count > 0)
                    return Nodes[0];

                return NextNode ?? BottomNode;
            }
        }

        public IEnumerable<LayerTreeNode> AllVisibleChildren
        {
            get
            {
                var level = Level;
                var node = this;
                while (true)
                {
                    node = node.NextVisibleNode;
                    if (node == null)
                    {
                        break;
                    }

                    // Reaching a node at this node's level or above means the walk has left this
                    // subtree. For example, from a level-0 node with an expanded child A (level 1)
                    // and grandchild A1 (level 2), followed by sibling B, it yields A and A1 and
                    // stops at B.
                    if (node.Level <= level)
                    {
                        break;
                    }

                    yield return node;
                }
            }
        }

        /// <summary>
        /// Recounted with a full walk on every read.
        /// </summary>
        public int VisibleChildrenCount => AllVisibleChildren.Count();

        /// <summary>
        /// The child's rows are dropped from the list and its subtree stops listening to sources
        /// before it is detached, which resets its Parent and Index.
        /// </summary>
        private LayerTreeNode RemoveChildAt(int index)
        {
            var child = Children[index];
            treeListView.DropChildrenRows(child, true);
            ClearChildren(child);
            Children.RemoveAt(index);
            return child;
        }

        /// <summary>
        /// Recursively detaches every node in the subtree from its source, so removed nodes no
        /// longer react to collection changes.
        /// </summary>
        private void ClearChildren(LayerTreeNode node)
        {
            node.ChildrenSource = null;
            foreach (var child in node.Children)
            {
                ClearChildren(child);
            }
        }

        /// <summary>
        /// Sets the flag without notifications or any tree update.
        /// </summary>
        public void AssignIsExpanded(bool value)
        {
            isExpanded = value;
        }
    }
}
