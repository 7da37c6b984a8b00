// Stand-in for DevExpress.Xpf.Grid.EditGridCellData: the data of a grid cell that a cell template shows.
namespace DevExpress.Xpf.Grid
{
    public class EditGridCellData
    {
        public object Value { get; set; }

        public RowData RowData { get; set; }
    }
}
