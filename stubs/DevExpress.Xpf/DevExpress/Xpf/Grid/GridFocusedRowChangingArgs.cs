// Stand-in for DevExpress.Xpf.Grid.GridFocusedRowChangingArgs: a cancellable change of the focused row.
namespace DevExpress.Xpf.Grid
{
    public class GridFocusedRowChangingArgs : System.EventArgs
    {
        public object NewRowData { get; set; }

        public object OldRowData { get; set; }

        public int NewRowHandle { get; set; }

        public int OldRowHandle { get; set; }

        public bool Cancel { get; set; }
    }
}
