/*
 * Formats resistance values as ohm text for display and is read-only: ConvertBack always returns
 * DependencyProperty.UnsetValue. Convert and the IValueFormatter overload both go through
 * FormatValue(double), and the parameter and measurement system are ignored.
 */
using System;
using System.Globalization;

using Autofac;

using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using System.Windows;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters
{
    public class PCBResistanceConverter : IPresenterValueConverter, IValueFormatter
    {
        public object Convert(object value, object parameter)
        {
            double valueDouble = System.Convert.ToDouble(value);
            return FormatValue(valueDouble);
        }

        public object ConvertBack(object value, object parameter)
        {
            return DependencyProperty.UnsetValue;
        }

        public string FormatValue(double value)
        {
            if (double.IsNaN(value))
            {
                return "N/A";
            }

            // The value is written with five fixed decimals in the invariant culture, so 0.0123
            // becomes "0.01230ohm", with no space before the unit.
            return String.Format("{0}ohm",
                value.ToString("0.00000", CultureInfo.InvariantCulture));
        }

        public string FormatValue(object value, MeasurementSystem measurementSystem)
        {
            if (value is double doubleValue)
            {
                return FormatValue(doubleValue);
            }

            return "N/A";
        }
    }
}
