// Stand-in for the host WPF control library's Melnotro.Controls.Wpf.LinkButton: a button drawn as a link.
using System.Windows.Controls;

namespace Melnotro.Controls.Wpf
{
    public class LinkButton : Button
    {
    }
}
