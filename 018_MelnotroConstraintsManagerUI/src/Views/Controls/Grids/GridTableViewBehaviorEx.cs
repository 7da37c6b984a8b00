/*
 * Swaps the grid's drag-selection handling for a no-op while the owning TableViewEx reports
 * IsSelectionStopped. When that flag is set, it also calls ChangeSelectionState(false) on the
 * view. Otherwise it uses the default DevExpress selection.
 */
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.Native;

namespace Melnotro.ConstraintsManager.UI.Views.Controls.Grids
{
    public class GridTableViewBehaviorEx : GridTableViewBehavior
    {
        private readonly TableViewEx tableViewEx;

        public GridTableViewBehaviorEx(TableView view) : base(view)
        {
            // The cast throws InvalidCastException unless the view passed in is a TableViewEx, so
            // this behavior only works with that view type.
            tableViewEx = (TableViewEx)view;
        }

        protected override MouseMoveSelectionBase GetMouseMoveSelection(IDataViewHitInfo hitInfo)
        {
            if (tableViewEx.IsSelectionStopped)
            {
                tableViewEx.ChangeSelectionState(false);
                return MouseMoveSelectionNone.Instance;
            }
            return base.GetMouseMoveSelection(hitInfo);
        }
    }
}
