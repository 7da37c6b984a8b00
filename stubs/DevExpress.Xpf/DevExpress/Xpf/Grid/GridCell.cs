// Stand-in for DevExpress.Xpf.Grid.GridCell: a selected cell, by row handle and column.
namespace DevExpress.Xpf.Grid
{
    public class GridCell
    {
        public GridCell(int rowHandle, GridColumn column)
        {
            RowHandle = rowHandle;
            Column = column;
        }

        public int RowHandle { get; }

        public GridColumn Column { get; }
    }
}
