/*
 * Filters a sequence of scope groups down to those whose IsClass flag matches a second bound
 * boolean, for use with a WPF multi-binding; converting back yields an unset value.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using Melnotro.ConstraintsManager.Abstractions;

namespace Melnotro.ConstraintsManager.UI.Views.Converters
{
    public class AvailableScopeGroupsConverter : IMultiValueConverter
    {
        #region Implementation of IMultiValueConverter

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values[0] is IEnumerable<IScopeGroupData> groups)
            {
                var isClass = false;
                // When the second value is not a bool, isClass stays false, so only non-class
                // groups pass the filter.
                if (values[1] is bool) isClass = (bool) values[1];
                return groups.Where(x => x.IsClass == isClass).ToArray();

            }
            // If the first value is not a scope-group sequence, the raw values array itself is
            // returned.
            return values;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return new object[] {System.Windows.DependencyProperty.UnsetValue};
        }

        #endregion
    }
}
