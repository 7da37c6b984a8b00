// Stand-in for the host WPF control library's Melnotro.Controls.Wpf.Button: the plain WPF Button.
namespace Melnotro.Controls.Wpf
{
    public class Button : System.Windows.Controls.Button
    {
    }
}
