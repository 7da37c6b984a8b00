// Stand-in for the host WPF control library's Melnotro.Controls.Wpf.Expander: the plain WPF Expander.
namespace Melnotro.Controls.Wpf
{
    public class Expander : System.Windows.Controls.Expander
    {
    }
}
