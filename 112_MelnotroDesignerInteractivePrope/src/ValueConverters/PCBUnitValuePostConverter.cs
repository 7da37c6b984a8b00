/*
 * LengthValueConverter attaches this post-converter to calculated lengths. It picks the digit
 * count of its measurement system, uses the base class to read the old value from the parameter at
 * that precision, and passes the new and old values to the base ConvertValue.
 */
using System;
using System.Windows;

using Melnotro.Designer.InteractiveProperties.Common.Implementation.Converters;
using Melnotro.Designer.InteractiveProperties.Contracts;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters
{
    public class PCBUnitValuePostConverter : UnitValuePostConverter
    {
        public PCBUnitValuePostConverter(MeasurementSystem measurementSystem) : base(measurementSystem)
        {
        }

        public override object Convert(object value, object parameter)
        {
            int precision = MeasurementSystem == MeasurementSystem.Metric ? Precision.MMDigits : Precision.MilDigits;
            decimal oldValue = GetOldValue(parameter, precision);

            return ConvertValue(value, oldValue);
        }
    }
}
