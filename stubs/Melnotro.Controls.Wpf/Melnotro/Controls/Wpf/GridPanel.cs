// Stand-in for the host WPF control library's Melnotro.Controls.Wpf.GridPanel: a plain content frame around a grid.
namespace Melnotro.Controls.Wpf
{
    public class GridPanel : System.Windows.Controls.ContentControl
    {
    }
}
