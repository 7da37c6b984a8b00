// Stand-in for the host WPF control library's Melnotro.Controls.Wpf.GridTableView: the library's DevExpress table view.
namespace Melnotro.Controls.Wpf
{
    public class GridTableView : DevExpress.Xpf.Grid.TableView
    {
    }
}
