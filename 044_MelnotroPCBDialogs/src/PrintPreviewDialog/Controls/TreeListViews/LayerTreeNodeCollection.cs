/*
 * Child collection of a LayerTreeNode that keeps each node's Parent and Index in step with its
 * position. On insert it moves the node from any previous parent and shifts later indexes up. On
 * removal it clears the node's links and shifts later indexes down.
 */
using System;
using System.Collections.ObjectModel;

namespace Melnotro.PCB.Dialogs.PrintPreviewDialog.Controls.TreeListViews
{
    public class LayerTreeNodeCollection : Collection<LayerTreeNode>
    {
        private readonly LayerTreeNode parent;

        public LayerTreeNodeCollection(LayerTreeNode parent)
        {
            this.parent = parent;
        }

        protected override void ClearItems()
        {
            // Items are removed one at a time from the end so that RemoveItem resets each node's
            // Parent and Index without shifting the rest.
            while (Count != 0)
            {
                RemoveAt(Count - 1);
            }
        }

        protected override void InsertItem(int index, LayerTreeNode item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            // A node already owned by this parent is ignored silently. A node owned by another
            // parent is removed from there first.
            if (item.Parent != parent)
            {
                item.Parent?.Children.Remove(item);

                item.Parent = parent;
                item.Index = index;
                // Later items move up one; for example, inserting at 1 into nodes indexed 0 and 1
                // turns the second one's index into 2.
                for (var i = index; i < Count; i++)
                {
                    this[i].Index++;
                }

                base.InsertItem(index, item);
            }
        }

        protected override void RemoveItem(int index)
        {
            var item = this[index];
            // A detached node gets parent null and index -1.
            item.Parent = null;
            item.Index = -1;

            for (var i = index + 1; i < Count; i++)
            {
                this[i].Index--;
            }

            base.RemoveItem(index);
        }

        protected override void SetItem(int index, LayerTreeNode item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            // Replacing is done as remove then insert so the index and parent bookkeeping above
            // applies to both steps.
            RemoveAt(index);
            InsertItem(index, item);
        }
    }
}
