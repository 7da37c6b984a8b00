// Stand-in for DevExpress.Xpf.Grid.DragDrop.GridStartDragEventArgs: the row a drag starts on; clearing CanDrag stops it.
using System;

namespace DevExpress.Xpf.Grid.DragDrop
{
    public class GridStartDragEventArgs : EventArgs
    {
        public object Row { get; set; }

        public bool CanDrag { get; set; } = true;
    }
}
