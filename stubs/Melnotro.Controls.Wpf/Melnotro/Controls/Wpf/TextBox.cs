// Stand-in for the host WPF control library's Melnotro.Controls.Wpf.TextBox: the plain WPF TextBox.
namespace Melnotro.Controls.Wpf
{
    public class TextBox : System.Windows.Controls.TextBox
    {
    }
}
