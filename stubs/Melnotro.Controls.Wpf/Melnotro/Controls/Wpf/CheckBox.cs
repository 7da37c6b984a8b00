// Stand-in for the host WPF control library's Melnotro.Controls.Wpf.CheckBox: the plain WPF CheckBox.
namespace Melnotro.Controls.Wpf
{
    public class CheckBox : System.Windows.Controls.CheckBox
    {
    }
}
