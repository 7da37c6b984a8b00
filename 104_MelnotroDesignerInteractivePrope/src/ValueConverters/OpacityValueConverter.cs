/*
 * Shows a 0-to-1 opacity as a whole percentage and parses percentages back. The last value given
 * to Convert is kept as the fallback for unreadable input.
 */
using System;
using Melnotro.Designer.InteractiveProperties.Contracts;

namespace Melnotro.Designer.InteractiveProperties.DataModel.ValueConverters
{
    /// <summary>
    /// Presenter converter for opacity view model
    /// </summary>
    public class OpacityValueConverter : IPresenterValueConverter
    {
        private float lastValidValue;

        public object Convert(object value, object parameter)
        {
            this.lastValidValue = System.Convert.ToSingle(value);
            // 0.456 becomes 45.6 and rounds to 46. It shows as "46%", or as the number 46 when the
            // parameter is IgnorePercentageView in any letter case.
            double percentValue = Math.Round(this.lastValidValue*100.0, 0);
            var parameterString = parameter as string;
            if (!string.IsNullOrEmpty(parameterString))
            {
                if (parameterString.Equals("IgnorePercentageView", StringComparison.OrdinalIgnoreCase))
                {
                    return percentValue;
                }
            }

            return string.Format("{0}%", percentValue);
        }

        public object ConvertBack(object value, object parameter)
        {
            int intValue;
            var strValue = value as string;
            if (!string.IsNullOrEmpty(strValue))
            {
                strValue = strValue.Replace("%", "");
                if (!int.TryParse(strValue, out intValue))
                {
                    // Text that is not an integer once % is removed falls back to the last value
                    // Convert received, or 0 if Convert has not run yet.
                    return this.lastValidValue;
                }
            }
            else if (value is string && strValue == string.Empty)
            {
                return this.lastValidValue;
            }
            else
            {
                intValue = System.Convert.ToInt32(value);
            }
            // "46%" gives 46 / 100.0 = 0.46. A null value goes through Convert.ToInt32, which
            // returns 0.
            return System.Convert.ToSingle(intValue / 100.0);
        }
    }
}
