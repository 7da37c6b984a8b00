// Stand-in for the host WPF control library's Melnotro.Controls.Wpf.AutomationGroup: a plain WPF UserControl.
namespace Melnotro.Controls.Wpf
{
    public class AutomationGroup : System.Windows.Controls.UserControl
    {
    }
}
