// Stand-in for DevExpress.Xpf.Grid.Native.GridTableViewBehavior: a table view's behaviour, which picks how a mouse drag selects.
namespace DevExpress.Xpf.Grid.Native
{
    public class GridTableViewBehavior : DataViewBehavior
    {
        public GridTableViewBehavior(TableView view) => View = view;

        public TableView View { get; }

        protected virtual MouseMoveSelectionBase GetMouseMoveSelection(IDataViewHitInfo hitInfo) => new MouseMoveSelectionBase();
    }
}
