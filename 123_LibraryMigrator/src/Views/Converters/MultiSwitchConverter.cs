/*
 * WPF multi-value converter that picks an output by matching two bound values against a list of
 * cases, each holding two selectors and a value. Convert returns the value of the first case whose
 * selectors both equal the inputs. Otherwise it returns DefaultValue, or Binding.DoNothing when
 * DefaultValue is null. Converting back is not supported.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace LibraryMigrator.Views.Converters
{
    [ValueConversion(typeof(object), typeof(object))]
    public sealed class MultiSwitchConverter : DependencyObject, IMultiValueConverter
    {
        public static readonly DependencyProperty CasesProperty = DependencyProperty.Register(
            nameof(Cases), typeof(ObservableCollection<MultiCase>), typeof(MultiSwitchConverter), new PropertyMetadata(null));
        public static readonly DependencyProperty DefaultValueProperty = DependencyProperty.Register(
            nameof(DefaultValue), typeof(object), typeof(MultiSwitchConverter), new PropertyMetadata(null));

        public MultiSwitchConverter()
        {
            // The property metadata default is null, so each converter gets its own collection
            // here rather than sharing one.
            Cases = new MultiCaseCollection();
        }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values.Length != 2)
            {
                throw new ArgumentException("Only two selectors are supported");
            }

            // Matching calls Equals on the case selectors, so they must not be null, and their
            // types must agree. A selector set in XAML as the string "1" does not match a bound
            // int 1. When several cases match, the earliest one wins.
            var @case = Cases?.FirstOrDefault(r => r.Selector.Equals(values[0]) && r.Selector2.Equals(values[1]));
            return @case != null ? @case.Value : DefaultValue ?? Binding.DoNothing;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        public MultiCaseCollection Cases
        {
            get => (MultiCaseCollection)GetValue(CasesProperty);
            set => SetValue(CasesProperty, value);
        }

        public object DefaultValue
        {
            get => GetValue(DefaultValueProperty);
            set => SetValue(DefaultValueProperty, value);
        }

        public class MultiCaseCollection : ObservableCollection<MultiCase>
        {
        }
    }

    public class MultiCase : DependencyObject
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            nameof(Value), typeof(object), typeof(MultiCase), new PropertyMetadata(null));

        public object Value
        {
            get => GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        public object Selector { get; set; }

        public object Selector2 { get; set; }
    }
}
