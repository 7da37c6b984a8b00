// Stand-in for the host WPF control library's Melnotro.Controls.Wpf.ExtendedComboBoxBehaviour: the attached flag that
// turns on the library's extended combo box behaviour.
using System.Windows;

namespace Melnotro.Controls.Wpf
{
    public static class ExtendedComboBoxBehaviour
    {
        public static readonly DependencyProperty IsEnabledProperty = DependencyProperty.RegisterAttached(
            "IsEnabled", typeof(bool), typeof(ExtendedComboBoxBehaviour), new PropertyMetadata(false));

        public static bool GetIsEnabled(DependencyObject element) => (bool)element.GetValue(IsEnabledProperty);

        public static void SetIsEnabled(DependencyObject element, bool value) => element.SetValue(IsEnabledProperty, value);
    }
}
