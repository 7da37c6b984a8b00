// Stand-in for DevExpress.Xpf.Grid.RowFilterEventArgs: whether a row of the source list is shown.
using System;

namespace DevExpress.Xpf.Grid
{
    public class RowFilterEventArgs : EventArgs
    {
        public int ListSourceRowIndex { get; set; }

        public bool Visible { get; set; } = true;

        public bool Handled { get; set; }
    }
}
