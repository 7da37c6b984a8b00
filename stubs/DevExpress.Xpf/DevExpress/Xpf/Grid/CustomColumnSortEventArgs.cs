// Stand-in for DevExpress.Xpf.Grid.CustomColumnSortEventArgs: two source rows to compare and the handler's answer.
using System;

namespace DevExpress.Xpf.Grid
{
    public class CustomColumnSortEventArgs : EventArgs
    {
        public int ListSourceRowIndex1 { get; set; }
        public int ListSourceRowIndex2 { get; set; }
        public GridColumn Column { get; set; }
        public object Value1 { get; set; }
        public object Value2 { get; set; }
        public int Result { get; set; }
        public bool Handled { get; set; }
    }
}
