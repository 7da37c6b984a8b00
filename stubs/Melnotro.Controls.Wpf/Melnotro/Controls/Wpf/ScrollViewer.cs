// Stand-in for the host WPF control library's Melnotro.Controls.Wpf.ScrollViewer: the plain WPF ScrollViewer.
namespace Melnotro.Controls.Wpf
{
    public class ScrollViewer : System.Windows.Controls.ScrollViewer
    {
    }
}
