/*
 * Searches the WPF visual tree depth-first for the first descendant of type T, optionally with a
 * given Name.
 */
using System.Windows;
using System.Windows.Media;

namespace Melnotro.ConstraintsManager.UI.Utils
{
    public class FindChildHelper
    {
        public static T FindChild<T>(DependencyObject parent, string childName) where T : DependencyObject
        {
            if (parent == null)
            {
                return null;
            }

            var foundChild = default(T);

            var childrenCount = VisualTreeHelper.GetChildrenCount(parent);
            for (var i = 0; i < childrenCount; i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);

                // An element of type T whose name does not match is skipped without searching its
                // children. Only elements that are not of type T are descended into.
                if (child is T)
                {
                    // With a null or empty name, the first T in depth-first order is returned. A
                    // null parent or no match gives null.
                    if (!string.IsNullOrEmpty(childName))
                    {
                        if (child is FrameworkElement frameworkElement &&
                            frameworkElement.Name == childName)
                        {
                            foundChild = (T)child;
                            break;
                        }
                    }
                    else
                    {
                        foundChild = (T)child;
                        break;
                    }
                }
                else
                {
                    foundChild = FindChild<T>(child, childName);

                    if (foundChild != null)
                    {
                        break;
                    }
                }
            }

            return foundChild;
        }
    }
}
