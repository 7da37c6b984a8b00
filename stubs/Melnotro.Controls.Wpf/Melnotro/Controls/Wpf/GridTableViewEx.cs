// Stand-in for the host WPF control library's Melnotro.Controls.Wpf.GridTableViewEx: a table view that asks before moving the focused row.
namespace Melnotro.Controls.Wpf
{
    public class GridTableViewEx : GridTableView
    {
        public event System.EventHandler<GridFocusedRowChangingArgs> FocusedRowChanging;
    }
}
