/*
 * Acts as a switch statement usable from XAML. The bound value is compared with each Case's
 * Selector in list order, and the first match's Value is returned; with no match, DefaultValue is
 * returned. Case entries can be written directly inside the converter element because Cases is its
 * content property.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace Melnotro.ProjectDialogs.UI.Converters
{
    [ValueConversion(typeof(object), typeof(object))]
    [ContentProperty("Cases")]
    public class SwitchConverter : DependencyObject, IValueConverter
    {
        public static readonly DependencyProperty CasesProperty = DependencyProperty.Register("Cases", typeof(ObservableCollection<Case>),
                                                                                              typeof(SwitchConverter), new PropertyMetadata(null));

        public static readonly DependencyProperty DefaultValueProperty = DependencyProperty.Register("DefaultValue", typeof(object),
                                                                                                      typeof(SwitchConverter), new PropertyMetadata(null));

        public SwitchConverter()
        {
            // Gives each converter instance its own list, so cases declared in separate converters
            // never share one collection.
            Cases = new CaseCollection();
        }

        /// <summary>
        /// Комплектация выбора объектов
        /// </summary>
        public CaseCollection Cases
        {
            get { return (CaseCollection) GetValue(CasesProperty); }
            set { SetValue(CasesProperty, value); }
        }

        public object DefaultValue
        {
            get { return GetValue(DefaultValueProperty); }
            set { SetValue(DefaultValueProperty, value); }
        }

        /// <summary>
        /// Конверт
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Matching uses Selector.Equals, so the types must agree: a selector written as the
            // string "1" does not match a boxed int 1. When selectors repeat, the earliest case
            // wins.
            var result = Cases?.FirstOrDefault(r => r.Selector.Equals(value));
            // With no match and no DefaultValue, Binding.DoNothing leaves the target's current
            // value untouched.
            return result != null ? result.Value : DefaultValue ?? Binding.DoNothing;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Gives XAML a concrete, non-generic collection type it can create.
        /// </summary>
        public class CaseCollection : ObservableCollection<Case>
        {
        }
    }
}
