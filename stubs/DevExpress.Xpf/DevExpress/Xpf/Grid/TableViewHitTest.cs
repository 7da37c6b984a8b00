// Stand-in for DevExpress.Xpf.Grid.TableViewHitTest: what part of a table view lies under a point.
namespace DevExpress.Xpf.Grid
{
    public enum TableViewHitTest
    {
        None,
        Column
    }
}
