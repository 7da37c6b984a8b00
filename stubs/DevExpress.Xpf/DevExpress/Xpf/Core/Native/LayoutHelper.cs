// Stand-in for DevExpress.Xpf.Core.Native.LayoutHelper (DevExpress WPF): the visual-tree walk callers use.
using System.Windows;
using System.Windows.Media;

namespace DevExpress.Xpf.Core.Native
{
    public static class LayoutHelper
    {
        public static T FindParentObject<T>(DependencyObject child) where T : class
        {
            while (child != null && !(child is T))
                child = VisualTreeHelper.GetParent(child);
            return child as T;
        }

        /// <summary>The first element under root, root included, that matches, searching the visual tree depth first.</summary>
        public static FrameworkElement FindElement(FrameworkElement root, System.Predicate<FrameworkElement> predicate)
        {
            if (root == null)
                return null;
            if (predicate(root))
                return root;
            for (var i = 0; i < VisualTreeHelper.GetChildrenCount(root); i++)
            {
                var found = FindElement(VisualTreeHelper.GetChild(root, i) as FrameworkElement, predicate);
                if (found != null)
                    return found;
            }
            return null;
        }

        /// <summary>The nearest ancestor that matches, following the logical parent where there is one, else the visual one.</summary>
        public static DependencyObject FindLayoutOrVisualParentObject(DependencyObject child, System.Predicate<DependencyObject> predicate)
        {
            for (var parent = Parent(child); parent != null; parent = Parent(parent))
                if (predicate(parent))
                    return parent;
            return null;
        }

        private static DependencyObject Parent(DependencyObject child) =>
            (child as FrameworkElement)?.Parent ?? (child is Visual ? VisualTreeHelper.GetParent(child) : null);
    }
}
