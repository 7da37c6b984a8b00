/*
 * Shows a SmartNumericValue<double> as a multiplier with an x suffix and parses such text back
 * into a SmartNumericValue. Text marked with ! is kept as an expression instead of being parsed as
 * a number.
 */
using System;
using System.Globalization;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;

namespace Melnotro.Designer.InteractiveProperties.DataModel.ValueConverters
{
    public class RationValueConverter : IPresenterValueConverter
    {
        private readonly DoubleValueConverter doubleConverter = new DoubleValueConverter();
        private const string ExpressionSymbol = "!";

        public object Convert(object value, object parameter)
        {
            SmartNumericValue<double> sValue = value as SmartNumericValue<double>;
            if (sValue == null)
            {
                return null;
            }
            
            double Value = sValue.Compute();

            // A computed 2.5 shows as "2.5x" and zero shows as "0x"; a value that is not a
            // SmartNumericValue<double> gives null.
            if (Value == 0d)
            {
                return "0x";
            }
            return $"{doubleConverter.Convert(Value, parameter)}x";
        }

        public object ConvertBack(object value, object parameter)
        {
            string strValue = value as string;
            // "1,5X" becomes "1.5". Every x is removed, not only a trailing one.
            strValue = strValue?.ToLower()?.Replace(",", ".")?.Replace("x", string.Empty);

            if (strValue?.Contains(ExpressionSymbol) == true)
            {
                return new SmartNumericValue<double>(strValue, new SpecialSymbolConverter(true));
            }
            
            double dResult = 0.0;
            // Unparsable or null text parses as 0 and yields a zero value rather than an error;
            // only a negative number throws.
            double.TryParse(strValue, NumberStyles.Number, CultureInfo.InvariantCulture, out dResult);
            if(dResult < 0d)
            {
                throw new FormatException("The input value can not be negative");
            }
            return new SmartNumericValue<double>(dResult);
        }
    }
}
