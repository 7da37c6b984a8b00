// Stand-in for DevExpress.Xpf.Grid.TreeList.TreeListDataProvider: sorts the nodes of a tree view.
namespace DevExpress.Xpf.Grid.TreeList
{
    public class TreeListDataProvider
    {
        public TreeListDataProvider(TreeListView view) => View = view;

        public TreeListView View { get; }

        protected virtual void SortNodes(TreeListNode parentNode, bool recursive = true)
        {
        }
    }
}
