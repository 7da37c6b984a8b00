/*
 * Converts between a board coordinate and its display text, acting both as a multi-binding
 * converter and as a validation rule. Display takes the coordinate, unit system and unit
 * converter, formats the number and appends the unit name. Input turns empty text into zero, lets
 * ParseValueFromString pick out a unit system, parses the number and converts it to a coordinate.
 * CurrentUnitSystem and Converter are instance state reset on each call.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Melnotro.PCB.DocumentViews.Repositories;
using DXP;
using RT_ClientServerInterface;
using RT_PCB;

namespace Melnotro.PCB.DocumentViews.Converters
{
    [SuppressMessage("ReSharper", "StringLiteralTypo")]
    public partial class LengthValueConverter : ValidationRule, IMultiValueConverter
    {
        protected const string AutoValue = "Auto";
        /// <summary>
        /// ZeroAsEmpty shows a zero coordinate as empty text; ZeroAsAuto shows it as Auto and reads
        /// Auto or empty text back as zero.
        /// </summary>
        protected const string ParameterZeroAsEmpty = "ZeroAsEmpty";
        protected const string ParameterZeroAsAuto = "ZeroAsAuto";
        protected const string UndefinedValue = "N/A";

        protected TUnit CurrentUnitSystem { get; set; }

        protected Repositories.IValueConverter Converter { get; set; }

        /// <summary>
        /// When set, ConvertImpl and ConvertBackImpl take Converter and Units from it, replacing
        /// the values supplied by the multi-binding.
        /// </summary>
        public Wrapper Wrapper { get; set; }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            string errorMessage;
            object[] convertedValue;

            // Validation passes a null parameter, so the ZeroAsAuto mapping of Auto never applies
            // here; empty text still counts as zero.
            return new ValidationResult(this.TryConvertBack(value, null, out convertedValue, out errorMessage), errorMessage);
        }

        protected virtual bool TryConvertBack(object value, object parameter, out object[] result, out string errorMessage)
        {
            try
            {
                // Empty or null text always becomes "0", and with ZeroAsAuto so does Auto in any
                // case, so clearing a field stores a zero coordinate.
                if (Equals(parameter, ParameterZeroAsAuto) && string.Equals(value as string, AutoValue, StringComparison.OrdinalIgnoreCase)
                    || Equals(parameter, ParameterZeroAsAuto) && string.IsNullOrEmpty(value?.ToString())
                    || string.IsNullOrEmpty(value?.ToString()))
                {
                    value = 0.ToString();
                }

                // The first binding receives the coordinate; the second entry is
                // Binding.DoNothing.
                result = new[] {ConvertBackImpl(value), Binding.DoNothing};
                errorMessage = null;
                return true;
            }
            catch (Exception exception)
            {
                result = new object[]{DependencyProperty.UnsetValue, DependencyProperty.UnsetValue};
                errorMessage = exception.Message;
                return false;
            }
        }

        public virtual object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Expects the coordinate, the TUnit and the Repositories.IValueConverter in that
            // order; an UnsetValue among them passes through unchanged.
            if (values.Length != 3)
            {
                throw new Exception("LengthConverter used incorrectly");
            }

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

            if (!(values[1] is TUnit))
            {
                throw new Exception("LengthConverter used incorrectly");
            }

            // Equals matches only a boxed int zero; a zero stored as long or double still goes
            // through formatting.
            if (Equals(parameter, ParameterZeroAsEmpty) && Equals(values[0], 0))
            {
                return string.Empty;
            }

            if (Equals(parameter, ParameterZeroAsAuto) && Equals(values[0], 0))
            {
                return AutoValue;
            }

            return GetCurrentValue(values);
        }

        protected virtual string GetCurrentValue(object[] values)
        {
            this.CurrentUnitSystem = (TUnit)values[1];
            this.Converter = (Repositories.IValueConverter)values[2];
            // ConvertImpl runs first and may swap in the Wrapper's Converter and Units, so the
            // unit name appended after it follows the same system as the number.
            return $"{ConvertImpl(values[0])}{Converter.GetMeasurementUnitName(this.CurrentUnitSystem)}";
        }

        public virtual object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            object[] result;
            string errorMessage;

            if (this.TryConvertBack(value, parameter, out result, out errorMessage))
            {
                return result;
            }

            throw new Exception(errorMessage);
        }

        protected virtual object ConvertImpl(object value)
        {
            if (value == DependencyProperty.UnsetValue)
            {
                return DependencyProperty.UnsetValue;
            }

            if (this.Wrapper != null)
            {
                this.Converter = this.Wrapper.Converter;
                this.CurrentUnitSystem = this.Wrapper.Units;
            }

            // The conversion to int comes before the MaxValue check, so a long outside the int
            // range throws OverflowException here.
            int coordValue = System.Convert.ToInt32(value);


            if (value is int || value is long)
            {
                if (coordValue == Int32.MaxValue)
                {
                    return UndefinedValue;
                }
            }

            // The converter's double is printed in invariant culture without rounding or unit; the
            // caller appends the unit name.
            return (CurrentUnitSystem == TUnit.eMetric ? this.Converter.CoordToMMs(coordValue) : this.Converter.CoordToMils(coordValue))
                .ToString(CultureInfo.InvariantCulture);
        }

        protected virtual object ConvertBackImpl(object value)
        {
            string s = value as string;

            if (string.IsNullOrEmpty(s))
            {
                throw new FormatException("The input value cannot be empty");
            }

            if (this.Wrapper != null)
            {
                this.Converter = this.Wrapper.Converter;
                this.CurrentUnitSystem = this.Wrapper.Units;
            }

            if (!string.IsNullOrEmpty(s))
            {
                // Commas become dots, so "1,5" reads as 1.5, while a comma used as a thousands
                // separator then fails to parse.
                s = s.Replace(",", ".");

                TUnit inputMeasurementSystem = this.CurrentUnitSystem;
                string inputMeasurementUnits = s;
                // ParseValueFromString may replace the unit system and the numeric text through
                // its ref arguments; on false both fall back to the whole text and the current
                // system.
                if (!ParseValueFromString(s, ref inputMeasurementSystem, ref inputMeasurementUnits))
                {
                    inputMeasurementUnits = s;
                    inputMeasurementSystem = this.CurrentUnitSystem;
                }

                // Try to parse the extracted value from string
                double measurementSystemValue;
                // NumberStyles.Any with invariant culture admits signs, exponents and surrounding
                // spaces; negative values are not rejected.
                if (double.TryParse(inputMeasurementUnits, NumberStyles.Any, CultureInfo.InvariantCulture,
                    out measurementSystemValue))
                {
                    try
                    {
                        // Both branches convert by the system the input named: with a metric
                        // display, a value parsed as imperial goes through MilsToCoord.
                        if (CurrentUnitSystem != inputMeasurementSystem)
                        {
                            return inputMeasurementSystem == TUnit.eImperial
                                ? this.Converter.MilsToCoord(measurementSystemValue)
                                : this.Converter.MMsToCoord(measurementSystemValue);
                        }

                        return this.CurrentUnitSystem == TUnit.eMetric
                            ? this.Converter.MMsToCoord(measurementSystemValue)
                            : this.Converter.MilsToCoord(measurementSystemValue);
                    }
                    catch
                    {
                        // Any error from the unit converter is reported as an invalid value, and
                        // its own message is lost.
                        throw new FormatException("The input value is invalid");
                    }
                }
            }

            throw new FormatException("The input value is invalid");
        }
    }
}
