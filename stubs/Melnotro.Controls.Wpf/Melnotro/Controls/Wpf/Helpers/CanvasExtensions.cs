// Stand-in for the host WPF control library's Melnotro.Controls.Wpf.Helpers.CanvasExtensions: canvas placement as extension calls.
using System.Windows;
using System.Windows.Controls;

namespace Melnotro.Controls.Wpf.Helpers
{
    public static class CanvasExtensions
    {
        public static void SetTop(this UIElement element, double top)
        {
            Canvas.SetTop(element, top);
        }
    }
}
