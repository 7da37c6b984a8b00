// Stand-in for DevExpress.Xpf.Core.Native.FrameworkElementHelper: attached layout flags of an element.
using System.Windows;

namespace DevExpress.Xpf.Core.Native
{
    public static class FrameworkElementHelper
    {
        public static readonly DependencyProperty IsClippedProperty =
            DependencyProperty.RegisterAttached("IsClipped", typeof(bool), typeof(FrameworkElementHelper), new PropertyMetadata(false));
    }
}
