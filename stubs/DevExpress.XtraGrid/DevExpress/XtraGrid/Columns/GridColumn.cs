// Stand-in for DevExpress.XtraGrid.Columns.GridColumn: a column of a grid view.
namespace DevExpress.XtraGrid.Columns
{
    public class GridColumn
    {
    }
}
