// Stand-in for DevExpress.Xpf.Grid.RowAllowEventArgs: lets a handler refuse a row operation.
namespace DevExpress.Xpf.Grid
{
    public class RowAllowEventArgs : System.EventArgs
    {
        public bool Allow { get; set; } = true;
    }
}
