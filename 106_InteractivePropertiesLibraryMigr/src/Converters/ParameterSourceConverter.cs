/*
 * Turns a parameter's DataSource and flag into the tooltip-style label text that matches the
 * icons, returning an empty string for input it cannot use.
 */
using LibraryMigrator.Contracts;
using System;
using System.Windows.Data;

namespace InteractiveProperties.LibraryMigrator.View.Converters
{
    public class ParameterSourceConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Exactly two values are required, a boxed DataSource then a bool, so unset or null
            // binding values give an empty label rather than an exception.
            if (values.Length != 2 || values[0]?.GetType() != typeof(DataSource) || values[1]?.GetType() != typeof(bool))
            {
                return string.Empty;
            }

            var source = (DataSource)values[0];

            switch (source)
            {
                case DataSource.System:
                    return "System parameter";
                case DataSource.Template:
                    // The flag only splits template parameters into required and plain; other
                    // sources ignore it, and an unlisted source also gives an empty string.
                    if ((bool)values[1])
                    {
                        return "Template required parameter";
                    }
                    else
                    {
                        return "Template parameter";
                    }
                case DataSource.Library:
                    return "Source library parameter";
                case DataSource.User:
                    return "Custom added parameter";
            }
            return string.Empty;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

    }
}
