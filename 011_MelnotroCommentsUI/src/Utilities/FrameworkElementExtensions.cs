/*
 * Finds the first FrameworkElement descendant of a given type that satisfies an optional
 * predicate. At each level, the direct children are checked before any of them is searched, and
 * then the subtrees are searched in child order.
 */
using System;
using System.Windows;
using System.Windows.Media;

namespace Melnotro.Comments.UI.Utilities
{
    public static class FrameworkElementExtensions
    {
        public static T FindFirstChild<T>(this FrameworkElement element, Func<T, bool> predicate)
            where T : FrameworkElement
        {
            int count = VisualTreeHelper.GetChildrenCount(element);
            FrameworkElement[] children = new FrameworkElement[count];
            for(int i = 0; i < count; i++)
            {
                // A child that is not a FrameworkElement is stored as null, so its subtree is not
                // searched.
                var child = VisualTreeHelper.GetChild(element, i) as FrameworkElement;
                children[i] = child;
                if(child is T && (predicate == null || predicate((T)child)))
                {
                    return (T)child;
                }
            }

            for(int i = 0; i < count; i++)
            {
                if(children[i] != null)
                {
                    var found = FindFirstChild(children[i], predicate);
                    if(found != null)
                    {
                        return found;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// A null predicate accepts any element of type T.
        /// </summary>
        public static T FindFirstChild<T>(this FrameworkElement element)
            where T : FrameworkElement
        {
            return element.FindFirstChild<T>(null);
        }
    }
}
