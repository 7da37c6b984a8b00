/*
 * Visual-tree lookups by type and name: one searches downward depth-first and returns the first
 * match, and the other walks up the parent chain to the nearest match.
 */
using System.Windows;
using System.Windows.Media;

namespace Melnotro.Common.Dialogs.PrintPreviewDialog.Behaviors
{
  internal static class GetControlHelper
  {
    public static T GetDescendantByTypeAndName<T>(Visual element, string name) where T : class
    {
      if (element == null)
        return null;

      // The runtime type must equal T exactly, so subclasses are not matched. An empty or null
      // name matches nothing, so the whole subtree is walked and null comes back.
      if (element.GetType() == typeof(T) && !string.IsNullOrEmpty(name))
      {
        if ((((element as FrameworkElement)?.Name) == name))
        {
          return element as T;
        }
      }

      T foundElement = null;

      // Applying the template first builds templated children so that VisualTreeHelper can see
      // them.
      if (element is FrameworkElement)
      {
        (element as FrameworkElement).ApplyTemplate();
      }

      for (int i = 0; i < VisualTreeHelper.GetChildrenCount(element); i++)
      {
        foundElement = GetDescendantByTypeAndName<T>(VisualTreeHelper.GetChild(element, i) as Visual, name);
        if (foundElement != null)
          break;
      }

      return foundElement;
    }

    public static T FindParent<T>(DependencyObject child, string parentName) where T : DependencyObject
    {
      if (child == null)
        return null;

      T parent = null;

      DependencyObject currentParent = VisualTreeHelper.GetParent(child);
      while (currentParent != null)
      {
        // A node must carry the name and also be a T; a named node of another type is passed over
        // and the walk keeps climbing.
        if (((currentParent as FrameworkElement)?.Name) == parentName)
        {
          if (currentParent is T)
          {
            parent = (T)currentParent;
            break;
          }
        }
        currentParent = VisualTreeHelper.GetParent(currentParent);
      }

      return parent;
    }
  }
}
