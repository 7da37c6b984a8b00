// Stand-in for the system-design editor's Melnotro.Designer.SystemDesign.UI.Converters.ConnectionNameConverter: the display form of a connection name.
using System;
using System.Globalization;
using System.Windows.Data;

namespace Melnotro.Designer.SystemDesign.UI.Converters
{
    public class ConnectionNameConverter : IValueConverter
    {
        /// <summary>Shows "12#Link (W3)" as "Link (W3)": the id before '#' is dropped.</summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var text = value as string ?? string.Empty;
            return text.Substring(text.IndexOf('#') + 1);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
