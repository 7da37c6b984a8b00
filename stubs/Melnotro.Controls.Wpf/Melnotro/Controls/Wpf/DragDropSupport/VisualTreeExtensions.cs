// Stand-in for the host's Melnotro.Controls.Wpf.DragDropSupport visual tree helpers.
using System.Windows;
using System.Windows.Media;

namespace Melnotro.Controls.Wpf.DragDropSupport
{
    public static class VisualTreeExtensions
    {
        public static T GetVisualAncestor<T>(this DependencyObject element) where T : DependencyObject
        {
            var parent = element == null ? null : VisualTreeHelper.GetParent(element);
            while (parent != null && !(parent is T))
            {
                parent = VisualTreeHelper.GetParent(parent);
            }

            return parent as T;
        }
    }
}
