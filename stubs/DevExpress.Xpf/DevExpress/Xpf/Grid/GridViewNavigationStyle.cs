// Stand-in for the DevExpress enum DevExpress.Xpf.Grid.GridViewNavigationStyle: the members callers use.
namespace DevExpress.Xpf.Grid
{
    public enum GridViewNavigationStyle
    {
        None, Row, Cell, Grid
    }
}
