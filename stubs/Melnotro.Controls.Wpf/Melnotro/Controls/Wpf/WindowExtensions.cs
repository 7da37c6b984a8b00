// Stand-in for the host WPF control library's Melnotro.Controls.Wpf.WindowExtensions: window placement helpers.
using System.Windows;

namespace Melnotro.Controls.Wpf
{
    public static class WindowExtensions
    {
        public static void CenterWindowOnScreen(this System.Windows.Window window)
        {
            window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
        }
    }
}
