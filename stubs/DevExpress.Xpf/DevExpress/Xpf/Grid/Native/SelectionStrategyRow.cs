// Stand-in for DevExpress.Xpf.Grid.Native.SelectionStrategyRow: the row selection of a grid view.
namespace DevExpress.Xpf.Grid.Native
{
    public class SelectionStrategyRow
    {
        public SelectionStrategyRow(GridViewBase view)
        {
        }

        protected virtual void OnDataSourceResetCore()
        {
        }
    }
}
