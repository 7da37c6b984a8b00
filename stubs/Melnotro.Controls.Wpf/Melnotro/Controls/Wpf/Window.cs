// Stand-in for the host WPF control library's Melnotro.Controls.Wpf.Window: the plain WPF Window.
namespace Melnotro.Controls.Wpf
{
    public class Window : System.Windows.Window
    {
    }
}
