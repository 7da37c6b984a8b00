// Stand-in for the host WPF control library's Melnotro.Controls.Wpf.ContextMenu: the plain WPF ContextMenu.
namespace Melnotro.Controls.Wpf
{
    public class ContextMenu : System.Windows.Controls.ContextMenu
    {
    }
}
