/*
 * Defines a switch-style value converter that is configured in XAML. Each case pairs a selector
 * with a result, and Convert returns the result of the first case whose selector equals the bound
 * value. With no match it returns DefaultValue, or Binding.DoNothing when that is null, which
 * leaves the target unchanged. Converting back throws.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace Melnotro.ConstraintsManager.UI.Views.Converters
{
    /// <summary>
    /// A Case is one switch entry: Value is a dependency property so it can be bound, while
    /// Selector is a plain property that is compared with the input.
    /// </summary>
    public class Case : DependencyObject
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(object), typeof(Case), new PropertyMetadata(null));

        public object Value
        {
            get => GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        public object Selector { get; set; }
    }

    [ValueConversion(typeof(object), typeof(object))]
    public class SwitchConverter : DependencyObject, IValueConverter
    {
        public class CaseCollection : ObservableCollection<Case>
        {
        }

        public static readonly DependencyProperty CasesProperty = DependencyProperty.Register("Cases",
            typeof(ObservableCollection<Case>), typeof(SwitchConverter), new PropertyMetadata(null));

        public static readonly DependencyProperty DefaultValueProperty = DependencyProperty.Register("DefaultValue",
            typeof(object), typeof(SwitchConverter), new PropertyMetadata(null));

        public SwitchConverter()
        {
            // The registered default is null, so without this assignment a converter would have no
            // collection for XAML cases to be added to.
            Cases = new CaseCollection();
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Matching uses object.Equals, so a selector set from a XAML attribute string matches
            // only string inputs, and among duplicate selectors the first case wins.
            var c = Cases?.FirstOrDefault(r => Equals(r.Selector, value));
            // A matching case whose Value is null still counts as a match and returns null.
            return c != null ? c.Value : DefaultValue ?? Binding.DoNothing;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        public CaseCollection Cases
        {
            get => (CaseCollection) GetValue(CasesProperty);
            set => SetValue(CasesProperty, value);
        }

        public object DefaultValue
        {
            get => GetValue(DefaultValueProperty);
            set => SetValue(DefaultValueProperty, value);
        }
    }
}
