// Stand-in for the host WPF control library's Melnotro.Controls.Wpf.Label: the plain WPF Label.
namespace Melnotro.Controls.Wpf
{
    public class Label : System.Windows.Controls.Label
    {
    }
}
