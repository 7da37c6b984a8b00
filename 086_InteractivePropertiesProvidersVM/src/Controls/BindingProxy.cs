using System.Windows;

namespace InteractiveProperties.Providers.VM.Views.Controls {
    /// <summary>
    /// This is a temporary solution to enable usage of both RelativeSource and Source in bindings.
    /// </summary>
    public class BindingProxy : Freezable {
        /// <summary>
        /// Freezable requires this override. WPF calls it when cloning or freezing, so it must
        /// return a new instance of this exact type.
        /// </summary>
        protected override Freezable CreateInstanceCore()
        {
            return new BindingProxy();
        }

        public object Data
        {
            get => GetValue(DataProperty);
            set => SetValue(DataProperty, value);
        }

        // Using a DependencyProperty as the backing store for Data.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty DataProperty =
        DependencyProperty.Register("Data", typeof(object), typeof(BindingProxy), new UIPropertyMetadata(null));
    }
}
