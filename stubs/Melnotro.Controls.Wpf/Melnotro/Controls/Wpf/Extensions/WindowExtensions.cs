// Stand-in for the host's Melnotro.Controls.Wpf.Extensions window helpers.
using System.Windows;

namespace Melnotro.Controls.Wpf.Extensions
{
    public static class WindowExtensions
    {
        /// <summary>Keeps the window within the work area of the screen; the stand-in knows only the primary screen.</summary>
        public static void AdjustSizeToMouseScreen(this Window window)
        {
            var area = SystemParameters.WorkArea;
            window.Width = System.Math.Min(window.ActualWidth > 0 ? window.ActualWidth : window.Width, area.Width);
            window.Height = System.Math.Min(window.ActualHeight > 0 ? window.ActualHeight : window.Height, area.Height);
        }
    }
}
