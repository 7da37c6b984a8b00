/*
 * Binding converter whose Convert returns a new, empty Dictionary<string, object> on every call,
 * whatever the value. ConvertBack always throws NotImplementedException, so only one-way bindings
 * are supported.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;

using Melnotro.ImpedanceCalculator;

namespace Melnotro.Designer.InteractiveProperties.Providers.Lsm.Views.Converters
{
    public class TLLegendSourceConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var tlconfig = value as TLConfig;
            return new Dictionary<string, object>();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
