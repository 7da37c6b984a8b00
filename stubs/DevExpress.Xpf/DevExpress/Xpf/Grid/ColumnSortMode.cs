// Stand-in for the DevExpress enum DevExpress.Xpf.Grid.ColumnSortMode: the members callers use.
namespace DevExpress.Xpf.Grid
{
    public enum ColumnSortMode
    {
        Default, Custom
    }
}
