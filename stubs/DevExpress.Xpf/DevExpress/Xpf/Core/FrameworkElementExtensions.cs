// Stand-in for DevExpress.Xpf.Core's layout helper extensions.
using System.Windows;

namespace DevExpress.Xpf.Core
{
    public static class FrameworkElementExtensions
    {
        /// <summary>Invalidates the measure of the element and of its visual parents.</summary>
        public static void InvalidateMeasureEx(this UIElement element)
        {
            for (var current = element; current != null; current = System.Windows.Media.VisualTreeHelper.GetParent(current) as UIElement)
            {
                current.InvalidateMeasure();
            }
        }
    }
}
