// Stand-in for the host's Melnotro.Infrastructure.Wpf.Extensions.VisualTreeExtensions: walks the visual tree.
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace Melnotro.Infrastructure.Wpf.Extensions
{
    public static class VisualTreeExtensions
    {
        public static IEnumerable<T> FindVisualChildren<T>(this DependencyObject parent) where T : DependencyObject
        {
            for (var i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                if (child is T found)
                {
                    yield return found;
                }
                foreach (var descendant in child.FindVisualChildren<T>())
                {
                    yield return descendant;
                }
            }
        }
    }
}
