using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Data;
using System.Globalization;

namespace Melnotro.Designer.InteractiveProperties.Common.Views
{
    /// <summary>
    /// Implementation of <c>IMultiValueConverter</c> for string values.
    /// </summary>
    /// <remarks>
    /// This class converts an array of string values into a single concatenated values and vice versa, using a common
    /// separator.
    ///
    /// > [!NOTE] IMPORTANT
    /// > It should never be used with non-string values.
    /// </remarks>
    public class MultiStringValuesConverter : IMultiValueConverter
    {
        /// <summary>
        /// Gets or sets the separator used to combine multiple values in a single string, and to split it back in
        /// multiple values.
        /// </summary>
        public string Separator { get; set; } = "/";

        /// <summary>
        /// Null, unset and empty entries are skipped. Because of that, ["A", "", "C"] joins to
        /// "A/C", and ConvertBack cannot restore the empty slot.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // An empty or null array yields an empty string, never null.
            if(values == null || values.Length == 0)
                return string.Empty;

            // Presize the builder because we know at least the capacity of the array
            StringBuilder sb = new StringBuilder(values.Length);
            for(int i = 0; i < values.Length; i++)
            {
                // Unset values are ignored
                if(values[i] == DependencyProperty.UnsetValue)
                    continue;

                // Ignore empty strings, it avoids putting double separators after the parts
                if(string.IsNullOrEmpty(values[i]?.ToString()))
                    continue;

                // A separator is written only between kept parts, so there is none at the start or
                // end.
                if(sb.Length != 0)
                    sb.Append(Separator);

                // Values are separated by the separator
                sb.Append(values[i]);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Splits on Separator, keeping empty entries. For example "A//C" gives ["A", "", "C"]. A
        /// null value returns null. The count need not match targetTypes.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return value?.ToString().Split(new[] { Separator }, StringSplitOptions.None).ToArray();
        }
    }
}
