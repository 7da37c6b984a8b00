// Stand-in for the DevExpress enum DevExpress.Xpf.Grid.MultiSelectMode: the members callers use.
namespace DevExpress.Xpf.Grid
{
    public enum MultiSelectMode
    {
        None, Row, Cell
    }
}
