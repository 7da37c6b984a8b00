using System;
using System.Windows;
using System.Windows.Media;

namespace Melnotro.Common.Dialogs.FabricationDialog.Helpers
{
  /// <summary>
  /// Walks the visual tree up to an ancestor or down through every element.
  /// </summary>
  public static class LayoutHelperEx
  {
    /// <summary>
    /// The nearest ancestor of the given type, or null.
    /// </summary>
    public static T FindParentObject<T>(DependencyObject child) where T : DependencyObject
    {
      var parent = child == null ? null : VisualTreeHelper.GetParent(child);
      while (parent != null && !(parent is T))
      {
        parent = VisualTreeHelper.GetParent(parent);
      }

      return parent as T;
    }

    /// <summary>
    /// Runs the action on the element and on every framework element below it.
    /// </summary>
    public static void ForEachElement(DependencyObject root, Action<FrameworkElement> action)
    {
      if (root == null)
        return;

      if (root is FrameworkElement fe)
        action(fe);

      for (var i = 0; i < VisualTreeHelper.GetChildrenCount(root); i++)
        ForEachElement(VisualTreeHelper.GetChild(root, i), action);
    }
  }
}
