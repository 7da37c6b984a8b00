// Stand-in for DevExpress.Xpf.Grid.DragDrop.GridDropEventArgs: rows dropped on a grid.
using System;

namespace DevExpress.Xpf.Grid.DragDrop
{
    public class GridDropEventArgs : EventArgs
    {
        public GridDropEventArgs(GridDragDropManager manager, GridDragDropManager sourceManager)
        {
            Manager = manager;
            SourceManager = sourceManager;
        }

        public GridDragDropManager Manager { get; }

        public GridDragDropManager SourceManager { get; }

        public bool Handled { get; set; }
    }
}
