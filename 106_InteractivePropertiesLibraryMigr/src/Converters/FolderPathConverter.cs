/*
 * Unwraps a ValueSettingsString to its Value for display, or null for other input, and wraps
 * edited text back as an editable value whose source is the user.
 */
using System;
using System.Windows.Data;
using LibraryMigrator.Contracts;

namespace InteractiveProperties.LibraryMigrator.View.Converters
{
		public class FolderPathConverter : IValueConverter
		{
				public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
				{
						var test = value as ValueSettingsString;
						return test?.Value;
				}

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
