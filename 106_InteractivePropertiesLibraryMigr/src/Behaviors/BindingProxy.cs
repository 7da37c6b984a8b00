using System.Windows;

namespace InteractiveProperties.LibraryMigrator.View.Behaviors
{
    /// <summary>
    /// https://stackoverflow.com/questions/298261/is-there-a-better-way-to-bind-to-data-in-a-wpf-contextmenu
    /// </summary>
    public class BindingProxy : Freezable
    {
        /// <summary>
        /// Freezable requires this override so WPF can clone the proxy.
        /// </summary>
        protected override Freezable CreateInstanceCore()
        {
            return new BindingProxy();
        }

        public object DataContext
        {
            get { return GetValue(DataContextProperty); }
            set { SetValue(DataContextProperty, value); }
        }

        // Using a DependencyProperty as the backing store for DataContext.
        // This enables animation, styling, binding, etc...
        public static readonly DependencyProperty DataContextProperty =
            DependencyProperty.Register("DataContext", typeof(object), typeof(BindingProxy), new UIPropertyMetadata(null));
    }
}
