// Stand-in for the host WPF control library's Melnotro.Controls.Wpf.TabControl: the plain WPF TabControl.
namespace Melnotro.Controls.Wpf
{
    public class TabControl : System.Windows.Controls.TabControl
    {
    }
}
