// Stand-in for the host WPF control library's Melnotro.Controls.Wpf.UndefinedValueService: the attached flag that says an editor's value is defined.
using System.Windows;

namespace Melnotro.Controls.Wpf
{
    public static class UndefinedValueService
    {
        public static readonly DependencyProperty ValueDefinedProperty = DependencyProperty.RegisterAttached(
            "ValueDefined", typeof(bool), typeof(UndefinedValueService), new PropertyMetadata(true));

        public static bool GetValueDefined(DependencyObject element) => (bool)element.GetValue(ValueDefinedProperty);

        public static void SetValueDefined(DependencyObject element, bool value) => element.SetValue(ValueDefinedProperty, value);
    }
}
