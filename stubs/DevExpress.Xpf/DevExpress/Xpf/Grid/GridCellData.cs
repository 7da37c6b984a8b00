// Stand-in for DevExpress.Xpf.Grid.GridCellData: the data of a grid cell, handed to cell template selectors.
namespace DevExpress.Xpf.Grid
{
    public class GridCellData : GridColumnData
    {
        public RowData RowData { get; set; }

        public DataViewBase View { get; set; }
    }
}
