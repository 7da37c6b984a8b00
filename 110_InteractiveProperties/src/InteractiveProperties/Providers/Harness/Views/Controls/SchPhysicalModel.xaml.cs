/*
 * Lookless physical model control whose appearance comes from a default style keyed to its own
 * type; it adds one bindable flag, ShowComponentSelector, which defaults to false.
 */
using System.Windows;
using System.Windows.Controls;

namespace InteractiveProperties.Providers.Harness.Views.Controls
{
    public class SchPhysicalModel : UserControl
    {
        public static readonly DependencyProperty ShowComponentSelectorProperty = DependencyProperty.Register(nameof(ShowComponentSelector), typeof(bool), typeof(SchPhysicalModel), new PropertyMetadata(false));

        static SchPhysicalModel()
        {
            // Without this override, the control would take its base class's default style instead
            // of its own.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(SchPhysicalModel), new FrameworkPropertyMetadata(typeof(SchPhysicalModel)));
        }

        public bool ShowComponentSelector
        {
            get => (bool)GetValue(ShowComponentSelectorProperty);
            set => SetValue(ShowComponentSelectorProperty, value);
        }
    }
}
