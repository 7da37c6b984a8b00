// Stand-in for DevExpress.Xpf.Grid.RowEventArgs: the row a grid event is about.
using System;

namespace DevExpress.Xpf.Grid
{
    public class RowEventArgs : EventArgs
    {
        public RowEventArgs(int rowHandle, object row)
        {
            RowHandle = rowHandle;
            Row = row;
        }

        public int RowHandle { get; }

        public object Row { get; }
    }
}
