// Stand-in for the host WPF control library's Melnotro.Controls.Wpf.GridTreeView: the library's DevExpress tree view.
namespace Melnotro.Controls.Wpf
{
    public class GridTreeView : DevExpress.Xpf.Grid.TreeListView
    {
    }
}
