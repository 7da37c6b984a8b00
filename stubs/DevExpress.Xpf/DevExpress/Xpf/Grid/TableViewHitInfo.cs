// Stand-in for DevExpress.Xpf.Grid.TableViewHitInfo: the column header, if any, under an element of a table view.
namespace DevExpress.Xpf.Grid
{
    public class TableViewHitInfo : Native.IDataViewHitInfo
    {
        public TableViewHitInfo(ColumnBase column)
        {
            Column = column;
        }

        public ColumnBase Column { get; }

        public int RowHandle { get; set; } = DataControlBase.InvalidRowHandle;

        public TableViewHitTest HitTest => Column == null ? TableViewHitTest.None : TableViewHitTest.Column;
    }
}
