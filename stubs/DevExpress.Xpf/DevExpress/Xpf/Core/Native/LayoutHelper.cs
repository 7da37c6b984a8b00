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
    }
}
