// Stand-in for DevExpress.Xpf.Grid.DataViewBehavior: the behaviour a view keeps.
namespace DevExpress.Xpf.Grid
{
    public class DataViewBehavior
    {
    }
}
