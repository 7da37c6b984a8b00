// Stand-in for DevExpress.Xpf.Grid.DragDrop.GridDragOverEventArgs: the dragged rows over a target row, and whether they may drop there.
using System;
using System.Collections;

namespace DevExpress.Xpf.Grid.DragDrop
{
    public class GridDragOverEventArgs : EventArgs
    {
        public IList DraggedRows { get; set; }

        public object TargetRow { get; set; }

        public DropTargetType DropTargetType { get; set; }

        public bool AllowDrop { get; set; } = true;

        public bool Handled { get; set; }
    }
}
