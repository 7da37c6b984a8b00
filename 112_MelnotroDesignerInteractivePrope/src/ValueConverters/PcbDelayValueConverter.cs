/*
 * Adapts the shared delay converter to PCB delays. Values in seconds are shown as picosecond text,
 * and parsing is left to the common Converter.ParseValueFromString. GetStringValue and the
 * IValueFormatter overload both go through FormatValue(double), and non-double values passed to
 * the formatter overload give "N/A".
 */
using System;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel.ValueConverters;
using Converter = Melnotro.Designer.InteractiveProperties.Common.Converter;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using System.Globalization;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters
{
    public class PcbDelayValueConverter : DelayValueConverter, IValueFormatter
    {
        private const string NonAssigned = "N/A";

        public override string GetStringValue(object value)
        {
            return FormatValue(System.Convert.ToDouble(value));
        }

        public override void ConvertValueFromString(string strValue, ref MeasurementSystem measurement, ref string value)
        {
            Converter.ParseValueFromString(strValue, ref measurement, ref value);
        }

        public string FormatValue(double value)
        {
            // -1 marks an unassigned delay and is checked before scaling, because after scaling it
            // would become -1E12.
            if (value == -1)
            {
                return NonAssigned;
            }

            // Dividing by 1E-12 turns seconds into picoseconds, so 2.5E-10 becomes 250 and is
            // shown with the suffix "ps".
            var valueDouble = value / 1.0E-12;

            if (double.IsNaN(valueDouble))
            {
                return NonAssigned;
            }

            return string.Format(
                $"{valueDouble.ToString(Precision.MilDecimalFormat, CultureInfo.InvariantCulture)}ps"
            );
        }

        public string FormatValue(object value, MeasurementSystem measurementSystem)
        {
            if (value is double doubleValue)
            {
                return FormatValue(doubleValue);
            }

            return NonAssigned;
        }
    }
}
