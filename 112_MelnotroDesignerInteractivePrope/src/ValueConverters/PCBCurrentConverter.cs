/*
 * Formats current values as ampere text for display and is read-only: ConvertBack ignores its
 * input and returns DependencyProperty.UnsetValue. Convert and the IValueFormatter overload both
 * go through FormatValue(double), and neither the parameter nor the measurement system affects the
 * output.
 */
using System;
using System.Globalization;

using Autofac;


using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using System.Windows;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters
{
    public class PCBCurrentConverter : IPresenterValueConverter, IValueFormatter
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
            // NaN is shown as "N/A" rather than as a number.
            if (double.IsNaN(value))
            {
                return "N/A";
            }

            return String.Format("{0}A",
                value.ToString(Precision.MilDecimalFormat, CultureInfo.InvariantCulture));
        }

        public string FormatValue(object value, MeasurementSystem measurementSystem)
        {
            // Values that are not boxed doubles, such as ints, give "N/A" rather than being
            // converted.
            if (value is double doubleValue)
            {
                return FormatValue(doubleValue);
            }

            return "N/A";
        }
    }
}
