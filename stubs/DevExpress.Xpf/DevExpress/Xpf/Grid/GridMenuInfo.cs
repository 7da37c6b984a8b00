// Stand-in for DevExpress.Xpf.Grid.GridMenuInfo: the column a grid's context menu was opened on.
namespace DevExpress.Xpf.Grid
{
    public class GridMenuInfo
    {
        public GridColumn Column { get; set; }
    }
}
