/*
 * Formats an integer count as a parenthesized item summary and passes any other value through
 * unchanged. As a markup extension it can be used inline in XAML, where it returns itself as the
 * converter.
 */
using System;
using System.Windows.Data;
using System.Windows.Markup;

namespace SchLibGenerationTool.WpfView.Converters
{
    class SummaryToStringConverter : MarkupExtension, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is int)
            {
                var count = (int)value;
                // For example, 1 gives "(1 item)", while 0 and 3 give "(0 items)" and "(3 items)".
                return string.Format(count == 1 ? "({0} item)" : "({0} items)", count);
            }
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value;
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
