using System;
using System.Globalization;
using Melnotro.Designer.InteractiveProperties.Contracts;

namespace Melnotro.Designer.InteractiveProperties.DataModel.ValueConverters
{
    public class ScaleValueConverter : IPresenterValueConverter
    {
        public object Convert(object value, object parameter)
        {
            if (value is double)
            {
                double doubleValue = (double)value;
                return Convert(doubleValue);
            }
            return value?.ToString();
        }

        public string Convert(double value)
        {
            // Always shows three decimals: 2 becomes "2.000".
            return value.ToString("0.000").Replace(",", ".");
        }

        public object ConvertBack(object value, object parameter)
        {
            string strValue = value as string;
            if (string.IsNullOrEmpty(value as string))
            {
                throw new FormatException("The input value cannot be empty");
            }
            double dValue;
            if (double.TryParse(strValue.Replace(",", "."), NumberStyles.Any, CultureInfo.InvariantCulture, out dValue))
            {
                // Values below 0.1 are clamped up to 0.1, so 0 and negative input never reach the
                // model.
                if ((dValue < 0.1))
                {
                    return 0.1;
                }
                return dValue;
            }

            throw new FormatException("The input value is invalid");
        }

        /// <summary>
        /// Try to convert back the value.
        /// </summary>
        /// <param name="value">The source value.</param>
        /// <param name="result">Returns the new value if convert operation successed, otherwise value is zero.</param>
        /// <param name="errorMessage">Returns the error message if convert operation failed, otherwise value is null.</param>
        /// <returns>Return true if convert operation successed, otherwise false.</returns>
        public bool TryConvertBack(string value, out double result, out string errorMessage)
        {
            try
            {
                errorMessage = null;
                // Null or invalid input throws here, and the exception is reported through
                // errorMessage.
                result = (double)ConvertBack(value, null);
                return true;
            }
            catch (Exception exc)
            {
                result = 0;
                errorMessage = exc.Message;
                return false;
            }
        }
    }
}
