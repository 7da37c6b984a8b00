// Stand-in for the host WPF control library's Melnotro.Controls.Wpf.LoadingIndicator: a plain WPF Control.
namespace Melnotro.Controls.Wpf
{
    public class LoadingIndicator : System.Windows.Controls.Control
    {
    }
}
