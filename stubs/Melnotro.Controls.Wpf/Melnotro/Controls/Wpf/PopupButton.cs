// Stand-in for the host WPF control library's Melnotro.Controls.Wpf.PopupButton: a button that opens a menu.
namespace Melnotro.Controls.Wpf
{
    public class PopupButton : System.Windows.Controls.Button
    {
    }
}
