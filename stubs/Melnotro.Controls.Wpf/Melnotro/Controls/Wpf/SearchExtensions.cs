// Stand-in for the host's Melnotro.Controls.Wpf search extensions: visual-tree look-ups and text highlighting of the searchable elements.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Melnotro.Controls.Wpf
{
    public static class SearchExtensions
    {
        /// <summary>
        /// The descendants of type T on which <paramref name="filter"/> is true; the children of an
        /// element on which <paramref name="acceptChildren"/> is false are skipped.
        /// </summary>
        public static IEnumerable<T> FindVisualChildren<T>(this DependencyObject parent, DependencyProperty filter, DependencyProperty acceptChildren)
            where T : DependencyObject
        {
            for (var i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                if (child is T match && (bool)child.GetValue(filter))
                {
                    yield return match;
                }

                if ((bool)child.GetValue(acceptChildren))
                {
                    foreach (var descendant in child.FindVisualChildren<T>(filter, acceptChildren))
                    {
                        yield return descendant;
                    }
                }
            }
        }

        /// <summary>The nearest visual ancestor of type T, or null.</summary>
        public static T FindParentObject<T>(this DependencyObject child)
            where T : DependencyObject
        {
            var parent = child == null ? null : VisualTreeHelper.GetParent(child);
            while (parent != null && !(parent is T))
            {
                parent = VisualTreeHelper.GetParent(parent);
            }

            return parent as T;
        }

        public static void ClearHighlighting(this IEnumerable<FrameworkElement> elements)
        {
            foreach (var element in elements)
            {
                element.SetValue(PanelProperties.IsHighlighted, false);
            }
        }

        /// <summary>Highlights and returns the elements whose text holds the search text.</summary>
        public static List<FrameworkElement> FilterWithHighlight(this IEnumerable<FrameworkElement> elements, string searchText)
        {
            var matches = elements.Where(element => GetText(element)?.IndexOf(searchText ?? string.Empty, StringComparison.CurrentCultureIgnoreCase) >= 0).ToList();
            foreach (var element in matches)
            {
                element.SetValue(PanelProperties.IsHighlighted, true);
            }

            return matches;
        }

        private static string GetText(FrameworkElement element)
        {
            switch (element)
            {
                case System.Windows.Controls.TextBlock textBlock:
                    return textBlock.Text;
                case System.Windows.Controls.TextBox textBox:
                    return textBox.Text;
                case ContentControl contentControl:
                    return contentControl.Content?.ToString();
                default:
                    return null;
            }
        }
    }
}
