/*
 * Walks the WPF visual tree with VisualTreeHelper: up to the nearest ancestor of a given type, or
 * down to collect descendants by type or by type and Name. The downward searches append to a list
 * the caller supplies and recurse depth first.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;


namespace InteractiveProperties.Providers.SD.Views.Helpers;

public static class VisualHierarchyHelper
{
  /// <summary>
  /// Starts at the parent, so the child itself is never returned; returns null once the root is
  /// passed with no match.
  /// </summary>
  public static T? FindParent<T>(DependencyObject child) where T : DependencyObject
  {
    DependencyObject parentObject = VisualTreeHelper.GetParent(child);

    if (parentObject == null)
    {
      return null;
    }

    if (parentObject is T parent)
    {
      return parent;
    }
    else
    {
      return FindParent<T>(parentObject);
    }
  }

  /// <summary>
  /// A matching element is added but its own subtree is not searched, because recursion happens
  /// only in the else branch. Nested matches are missed.
  /// </summary>
  public static void GetChildrenOfType<T>(DependencyObject? parent,
                                          List<T>           items)
    where T : DependencyObject
  {
    if (parent == null)
    {
      return;
    }

    for (var i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
    {
      DependencyObject current = VisualTreeHelper.GetChild(parent, i);

      if (current is T dobj)
      {
        items.Add(dobj);
      }
      else
      {
        GetChildrenOfType(current, items);
      }
    }
  }

  /// <summary>
  /// Elements of type T with a different Name are still searched below; a match's subtree is not.
  /// </summary>
  public static void GetChildrenByName<T>(DependencyObject? parent,
                                          string            name,
                                          List<T>           items)
    where T : FrameworkElement
  {
    if (parent == null)
    {
      return;
    }

    for (var i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
    {
      DependencyObject current = VisualTreeHelper.GetChild(parent, i);

      if (current is T dobj && dobj.Name == name)
      {
        items.Add(dobj);
      }
      else
      {
        GetChildrenByName(current, name, items);
      }
    }
  }
}
