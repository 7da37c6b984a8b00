// Stand-in for the host WPF control library's Melnotro.Controls.Wpf.ComboBox: the plain WPF ComboBox.
namespace Melnotro.Controls.Wpf
{
    public class ComboBox : System.Windows.Controls.ComboBox
    {
    }
}
