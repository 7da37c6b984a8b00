// Stand-in for DevExpress.Xpf.Grid.DragDrop.DragLeaveEventArgs.
using System;

namespace DevExpress.Xpf.Grid.DragDrop
{
    public class DragLeaveEventArgs : EventArgs
    {
    }
}
