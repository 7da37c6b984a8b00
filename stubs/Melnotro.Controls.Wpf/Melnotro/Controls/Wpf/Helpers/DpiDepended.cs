// Stand-in for the host WPF control library's Melnotro.Controls.Wpf.Helpers.DpiDepended: one value for standard and one for high DPI.
using System.Windows;
using System.Windows.Media;

namespace Melnotro.Controls.Wpf.Helpers
{
    public class DpiDepended<T>
    {
        private readonly T lowDpi;
        private readonly T highDpi;

        public DpiDepended(T lowDpi, T highDpi)
        {
            this.lowDpi = lowDpi;
            this.highDpi = highDpi;
        }

        /// <summary>The high-DPI value from 150% scaling up.</summary>
        public T For(UIElement element) => DpiHelper.ScaleFor(element) >= 1.5 ? highDpi : lowDpi;
    }
}
