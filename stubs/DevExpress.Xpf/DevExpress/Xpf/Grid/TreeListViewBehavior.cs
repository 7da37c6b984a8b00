// Stand-in for DevExpress.Xpf.Grid.TreeListViewBehavior.
namespace DevExpress.Xpf.Grid
{
    public class TreeListViewBehavior : DataViewBehavior
    {
        public TreeListViewBehavior(TreeListView view) => View = view;

        public TreeListView View { get; }
    }
}
