// Stand-in for the DevExpress enum DevExpress.Xpf.Grid.GridSummaryItemAlignment: the members callers use.
namespace DevExpress.Xpf.Grid
{
    public enum GridSummaryItemAlignment
    {
        Default, Left, Right
    }
}
