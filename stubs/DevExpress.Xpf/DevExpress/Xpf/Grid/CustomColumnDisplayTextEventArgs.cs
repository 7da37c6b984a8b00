// Stand-in for DevExpress.Xpf.Grid.CustomColumnDisplayTextEventArgs: the text a cell shows, for the handler to change.
using System;

namespace DevExpress.Xpf.Grid
{
    public class CustomColumnDisplayTextEventArgs : EventArgs
    {
        public GridColumn Column { get; set; }
        public object Value { get; set; }
        public string DisplayText { get; set; }
    }
}
