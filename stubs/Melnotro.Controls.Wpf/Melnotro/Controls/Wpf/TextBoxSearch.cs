// Stand-in for the host WPF control library's Melnotro.Controls.Wpf.TextBoxSearch: the plain WPF TextBox.
namespace Melnotro.Controls.Wpf
{
    public class TextBoxSearch : System.Windows.Controls.TextBox
    {
    }
}
