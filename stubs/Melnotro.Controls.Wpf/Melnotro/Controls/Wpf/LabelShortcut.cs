// Stand-in for the host WPF control library's Melnotro.Controls.Wpf.LabelShortcut: the plain WPF control.
namespace Melnotro.Controls.Wpf
{
    public class LabelShortcut : System.Windows.Controls.Label
    {
    }
}
