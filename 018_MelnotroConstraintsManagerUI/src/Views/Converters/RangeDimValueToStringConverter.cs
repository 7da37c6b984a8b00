/*
 * Formats a range held in the second and third bound values as text; the two values are either
 * ints or dimensional values. Equal ends show a single value, and unequal ends show "low-high".
 * The first bound value is never read.
 */
using Melnotro.Data.Dimensional;
using System;
using System.Globalization;
using System.Windows.Data;

namespace Melnotro.ConstraintsManager.UI.Views.Converters
{
    public class RangeDimValueToStringConverter : IMultiValueConverter
    {
        #region IMultiValueConverter Members

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // For example, 3 and 3 give "3", while 3 and 7 give "3-7".
            if (values[1] is int intValue1 && values[2] is int intValue2)
            {
                return intValue1 == intValue2
                    ? intValue1.ToString()
                    : string.Format("{0}-{1}", intValue1, intValue2);

            }


            if (values[1] is IDimValue && values[2] is IDimValue)
            {
                var value1 = (IDimValue)values[1];
                var value2 = (IDimValue)values[2];

				// Equality goes through object.Equals, so the outcome depends on how the IDimValue
				// implementation defines equality.
				return !Equals(value1, value2)
					? DimValueToString(value1) + "-" + DimValueToString(value2)
					: DimValueToString(value1);
			}

			// Mixed types, or anything other than two ints or two dimensional values, produce an
			// empty string.
			return string.Empty;
        }

		private string DimValueToString(IDimValue value)
		{
			return new DimValue(value).ToString("ND", false);
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return new Object[] { System.Windows.DependencyProperty.UnsetValue };
        }

        #endregion
    }
}
