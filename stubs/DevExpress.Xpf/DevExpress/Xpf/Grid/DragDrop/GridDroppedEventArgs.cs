// Stand-in for DevExpress.Xpf.Grid.DragDrop.GridDroppedEventArgs: the rows dropped and the row they were dropped on.
using System;
using System.Collections;

namespace DevExpress.Xpf.Grid.DragDrop
{
    public class GridDroppedEventArgs : EventArgs
    {
        public IList DraggedRows { get; set; }

        public object TargetRow { get; set; }

        public int TargetRowHandle { get; set; }
    }
}
