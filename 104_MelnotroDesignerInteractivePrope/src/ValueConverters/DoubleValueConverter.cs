/*
 * Formats numbers to at most three decimals with a dot separator and parses such text back,
 * treating empty or unparsable text as zero.
 */
using System;
using System.Globalization;
using Melnotro.Designer.InteractiveProperties.Contracts;

namespace Melnotro.Designer.InteractiveProperties.DataModel.ValueConverters
{
    /// <summary>
    /// 3 digits double converter
    /// </summary>
    public class DoubleValueConverter : IPresenterValueConverter
    {
        public object Convert(object value, object parameter)
        {
            double result = System.Convert.ToDouble(value);
            if (result == 0d)
            {
                return "0.000";
            }
            // Rounding drops trailing zeros, so 1.23456 shows as "1.235" and 1.5 shows as "1.5";
            // only zero gets the padded "0.000".
            return Math.Round(result, 3).ToString().Replace(',', '.');
        }

        public object ConvertBack(object value, object parameter)
        {
            var result = value as string;
            if (string.IsNullOrEmpty(result))
            {
                return 0;
            }
            result = result.Replace(',', '.');
            double dResult = 0.0;
            // A failed parse leaves dResult at 0, so invalid text also converts to zero.
            double.TryParse(result, NumberStyles.Number, CultureInfo.InvariantCulture, out dResult);
            return dResult;
        }
    }
}
