// Stand-in for the host WPF control library's Melnotro.Controls.Wpf.ExternallyOwnedWindow: a window the host's main window owns.
namespace Melnotro.Controls.Wpf
{
    public class ExternallyOwnedWindow : Window
    {
    }
}
