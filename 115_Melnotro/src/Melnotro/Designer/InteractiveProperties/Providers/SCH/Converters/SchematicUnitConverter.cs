/*
 * Multi-binding converter that shows a schematic length in the current measurement system and
 * parses edited text back. It also serves as a WPF validation rule for that text. Convert expects
 * the raw value and the MeasurementSystem as its two bindings and stores the system in a field.
 * ConvertBack and Validate both go through TryConvertBack, which reuses that stored system, so
 * they depend on an earlier Convert call. The unit arithmetic itself is done by
 * SchematicUnitValueConverter.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.ValueConverters;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.Converters
{
    public class SchematicUnitConverter : ValidationRule, IMultiValueConverter
    {
        public const string ParameterZeroAsEmpty = "ZeroAsEmpty";
        /// <summary>
        /// Type passed to the value converter when parsing back; subclasses override it, for
        /// example with long.
        /// </summary>
        protected virtual Type TargetType { get; } = typeof(int);

        private readonly SchematicUnitValueConverter schUnitValueConverter = new SchematicUnitValueConverter();
        /// <summary>
        /// Written only by Convert and read by TryConvertBack; before the first Convert it holds
        /// the enum's default value.
        /// </summary>
        private MeasurementSystem measurementSystem;

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values.Length != 2)
            {
                throw new Exception("SchematicUnitConverter used incorrectly");
            }

            // UnsetValue on either binding, as while bindings are still resolving, is passed
            // through rather than treated as misuse.
            if (values[0] == DependencyProperty.UnsetValue)
            {
                return DependencyProperty.UnsetValue;
            }
            
            if (values[1] == DependencyProperty.UnsetValue)
            {
                return DependencyProperty.UnsetValue;
            }
            
            if (!(values[1] is MeasurementSystem))
            {
                throw new Exception("SchematicUnitConverter used incorrectly");
            }

            // With the ZeroAsEmpty parameter, a raw value equal to a boxed int 0 shows as an empty
            // box. Equals also compares the boxed types, so a long 0 does not match and is
            // converted normally. This path returns before the measurement system is stored.
            if (Equals(parameter, ParameterZeroAsEmpty) && Equals(values[0], 0))
            {
                return string.Empty;
            }
            
            measurementSystem = (MeasurementSystem)values[1];
            return schUnitValueConverter.Convert(values[0], measurementSystem);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            if (TryConvertBack(value, out var result, out var errorMessage))
            {
                return result;
            }
            
            // The failure surfaces as an exception that carries the value converter's message.
            throw new Exception(errorMessage);
        }
        
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            // Runs the same parse as ConvertBack and discards the result, so the validation
            // message matches the conversion error.
            var isValid = TryConvertBack(value, out _, out var message);
            return new ValidationResult(isValid, message);
        }

        private bool TryConvertBack(object value, out object[] result, out string errorMessage)
        {
            try
            {
                // Only the first binding receives the parsed value; Binding.DoNothing leaves the
                // measurement-system source untouched.
                result = new object[]
                {
                    schUnitValueConverter.ConvertBack(value, new object[]{measurementSystem, TargetType}), Binding.DoNothing,
                };
                errorMessage = null;
                return true;
            }
            catch (Exception e)
            {
                // On failure both slots are UnsetValue, and the caught exception's message becomes
                // the error text.
                result = new object[] { DependencyProperty.UnsetValue, DependencyProperty.UnsetValue };
                errorMessage = e.Message;
                return false;
            }
        }
    }
}
