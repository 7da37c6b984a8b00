// Stand-in for the host WPF control library's Melnotro.Controls.Wpf.ToggleButton: the plain WPF ToggleButton.
namespace Melnotro.Controls.Wpf
{
    public class ToggleButton : System.Windows.Controls.Primitives.ToggleButton
    {
    }
}
