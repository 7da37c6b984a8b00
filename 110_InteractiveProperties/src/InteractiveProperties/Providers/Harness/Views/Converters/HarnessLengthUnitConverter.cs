/*
 * Converts a numeric harness length, with a measurement system and length unit, into display form
 * for a WPF multi-binding, and parses edited text back into a long. Convert stores the last system
 * and unit in fields, and ConvertBack and Validate reuse them, so until Convert runs they hold
 * defaults. Both directions delegate to one HarnessLengthUnitValueConverter. NotEqualConverter
 * reports whether a bound value differs from its parameter.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Melnotro.Designer.InteractiveProperties.Contracts;
using InteractiveProperties.Providers.Harness.DataModel.ValueConverters;
using Rt_Schematic;

namespace InteractiveProperties.Providers.Harness.Views.Converters
{
    public class HarnessLengthUnitConverter : ValidationRule, IMultiValueConverter
    {
        /// <summary>
        /// Pass as converter parameter to show an int 0 or long 0L length as an empty string; other
        /// zero types, such as 0.0, are still converted.
        /// </summary>
        public const string ParameterZeroAsEmpty = "ZeroAsEmpty";

        /// <summary>
        /// Set by Convert and read by TryConvertBack.
        /// </summary>
        private MeasurementSystem measurementSystem;
        private THarnessLengthUnit harnessUnit;

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values.Length != 3)
            {
                throw new Exception("HarnessLengthUnitConverter used incorrectly");
            }
            // Any unset source returns UnsetValue, so the binding uses its fallback rather than
            // throwing while sources resolve.
            if (values[0] == DependencyProperty.UnsetValue)
            {
                return DependencyProperty.UnsetValue;
            }
            if (values[1] == DependencyProperty.UnsetValue)
            {
                return DependencyProperty.UnsetValue;
            }
            if (values[2] == DependencyProperty.UnsetValue)
            {
                return DependencyProperty.UnsetValue;
            }
            if (!(values[1] is MeasurementSystem))
            {
                throw new Exception("HarnessLengthUnitConverter used incorrectly");
            }
            if (!(values[2] is THarnessLengthUnit))
            {
                throw new Exception("HarnessLengthUnitConverter used incorrectly");
            }
            // object.Equals treats boxed int 0 and long 0L as different, hence both checks.
            if (Equals(parameter, ParameterZeroAsEmpty) && (Equals(values[0], 0) || Equals(values[0], 0L)))
            {
                return string.Empty;
            }
            measurementSystem = (MeasurementSystem)values[1];
            harnessUnit = (THarnessLengthUnit)values[2];
            return harnessLengthUnitValueConverter.Convert(values[0], new object[]
            {
                measurementSystem,
                harnessUnit 
            });
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            if (TryConvertBack(value, out var results, out var errorMessage))
            {
                return results;
            }

            // The inner converter's exception message becomes the binding's conversion error.
            throw new Exception(errorMessage);
        }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            // A null error text means success, so the result is valid exactly when back-conversion
            // did not throw.
            TryConvertBack(value, out var _, out var errorText);
            return new ValidationResult(errorText == null, errorText);
        }

        private bool TryConvertBack(object value, out object[] result, out string? errorMessage)
        {
            try
            {
                // Arguments go unit, system, target type, the reverse of Convert's first two;
                // Binding.DoNothing leaves the system and unit sources unchanged.
                result = new object[]
                {
                    harnessLengthUnitValueConverter.ConvertBack(value, new object[]
                    {
                        harnessUnit,
                        measurementSystem,
                        TargetType  
                    }),
                    Binding.DoNothing  
                }!;
                errorMessage = null;
                return true;
            }
            catch (Exception e)
            {
                // On failure neither source is updated and the caught message is returned.
                result = new object[] { DependencyProperty.UnsetValue, DependencyProperty.UnsetValue };
                errorMessage = e.Message;
                return false;
            }
        }

        protected Type TargetType { get; } = typeof(long);

        private readonly HarnessLengthUnitValueConverter harnessLengthUnitValueConverter = new HarnessLengthUnitValueConverter();
    }
    
    class NotEqualConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Value 3 with parameter 3 gives false; ConvertBack never writes back.
            return !Equals(value, parameter);
        }
    
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
