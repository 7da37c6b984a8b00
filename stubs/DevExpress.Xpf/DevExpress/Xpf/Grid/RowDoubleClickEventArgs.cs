// Stand-in for DevExpress.Xpf.Grid.RowDoubleClickEventArgs: a double-click on a view, with the row it hit.
namespace DevExpress.Xpf.Grid
{
    public class RowDoubleClickEventArgs : System.EventArgs
    {
        public RowDoubleClickEventArgs(int rowHandle)
        {
            HitInfo = new TableViewHitInfo(null) { RowHandle = rowHandle };
        }

        public TableViewHitInfo HitInfo { get; }
    }
}
