// Stand-in for the host WPF control library's Melnotro.Controls.Wpf.WinFormsHost: the plain WPF host of a Windows Forms control.
namespace Melnotro.Controls.Wpf
{
    public class WinFormsHost : System.Windows.Forms.Integration.WindowsFormsHost
    {
    }
}
