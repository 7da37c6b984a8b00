/*
 * Tells a WPF multi-binding whether the first bound value is an element of the second bound value,
 * which must be an IList. Any missing or unusable input gives false, and converting back yields
 * only an unset value.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Melnotro.ConstraintsManager.UI.Views.Controls.Scopes
{
    public class CollectionContainsConverter : IMultiValueConverter
    {

        public object Convert(object[] values, System.Type targetType, object parameter, CultureInfo culture)
        {
            if (values == null || values.Length < 2)
            {
                return false;
            }

            var value = values[0];
            var list = values[1] as IList;

            if (value == null || list == null)
            {
                return false;
            }

            // Membership uses the list's own Contains, so equality follows the element type's
            // Equals.
            return list.Contains(value);
        }


        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return new[] { DependencyProperty.UnsetValue };
        }
    }
}
