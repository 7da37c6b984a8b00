/*
 * Two-way converter between a ValueSettingsString and its text: Convert shows the wrapped Value,
 * or null for anything else, and ConvertBack wraps the edited text again.
 */
using LibraryMigrator.Contracts;
using System;
using System.Windows.Data;

namespace InteractiveProperties.LibraryMigrator.View.Converters
{
    public class ComponentTypeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var test = value as ValueSettingsString;

            return test?.Value;
        }

        /// <summary>
        /// Non-string input is wrapped through ToString, and null becomes a wrapper holding null;
        /// the result is marked as user-supplied and editable.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return new ValueSettingsString((value as string) ?? value?.ToString())
            {
                Source = DataSource.User,
                IsReadOnly = false
            };
        }
    }
}
