/*
 * Returns Binding.DoNothing for null, so the binding keeps the target's current value instead of
 * writing null, and passes every other value through unchanged in both directions.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.View
{
    public class DoNothingIfNullConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return Binding.DoNothing;

            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
