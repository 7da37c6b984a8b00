// Stand-in for the host WPF control library's Melnotro.Controls.Wpf.TabItem: the plain WPF TabItem.
namespace Melnotro.Controls.Wpf
{
    public class TabItem : System.Windows.Controls.TabItem
    {
    }
}
