// Stand-in for DevExpress.Xpf.Grid.TreeListNodeEventArgs.
using System;

namespace DevExpress.Xpf.Grid
{
    public class TreeListNodeEventArgs : EventArgs
    {
        public TreeListNodeEventArgs(TreeListNode node) => Node = node;

        public TreeListNode Node { get; }
    }
}
