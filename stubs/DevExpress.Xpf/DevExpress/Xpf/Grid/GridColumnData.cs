// Stand-in for DevExpress.Xpf.Grid.GridColumnData: a column's value in one row, handed to cell templates and their converters.
namespace DevExpress.Xpf.Grid
{
    public class GridColumnData
    {
        public GridColumn Column { get; set; }

        public object Value { get; set; }
    }
}
