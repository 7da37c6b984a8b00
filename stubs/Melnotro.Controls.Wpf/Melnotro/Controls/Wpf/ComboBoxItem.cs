// Stand-in for the host WPF control library's Melnotro.Controls.Wpf.ComboBoxItem: the plain WPF ComboBoxItem.
namespace Melnotro.Controls.Wpf
{
    public class ComboBoxItem : System.Windows.Controls.ComboBoxItem
    {
    }
}
