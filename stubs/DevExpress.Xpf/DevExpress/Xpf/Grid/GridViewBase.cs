// Stand-in for DevExpress.Xpf.Grid.GridViewBase: a grid view over a GridControl.
namespace DevExpress.Xpf.Grid
{
    public class GridViewBase : DataViewBase
    {
        public GridControl Grid => DataControl as GridControl;

    }
}
