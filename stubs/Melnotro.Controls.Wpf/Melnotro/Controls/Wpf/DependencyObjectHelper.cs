// Stand-in for the host WPF control library's Melnotro.Controls.Wpf.DependencyObjectHelper: visual tree searches.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace Melnotro.Controls.Wpf
{
    public static class DependencyObjectHelper
    {
        /// <summary>
        /// The first descendant of type T with the given name, or null.
        /// </summary>
        public static T FindChildByName<T>(this DependencyObject root, string name) where T : FrameworkElement
        {
            foreach (var child in FindVisualChildren<T>(root, element => element.Name == name, element => true))
            {
                return child;
            }
            return null;
        }

        /// <summary>
        /// The descendants of type T that match, depth first; the search goes below an element only
        /// where descend allows it.
        /// </summary>
        public static IEnumerable<T> FindVisualChildren<T>(DependencyObject root, Func<T, bool> match, Func<DependencyObject, bool> descend) where T : DependencyObject
        {
            int count = root == null ? 0 : VisualTreeHelper.GetChildrenCount(root);
            for (int i = 0; i < count; i++)
            {
                var child = VisualTreeHelper.GetChild(root, i);
                if (child is T typed && match(typed))
                {
                    yield return typed;
                }
                if (descend(child))
                {
                    foreach (var descendant in FindVisualChildren(child, match, descend))
                    {
                        yield return descendant;
                    }
                }
            }
        }
    }
}
