/*
 * Maps a ViolationLevel to a status icon from the ViolationLevelIcons resource dictionary, for
 * one-way bindings only.
 */
using LibraryMigrator.Contracts.Violations;
using System;
using System.Windows;
using System.Windows.Data;

namespace InteractiveProperties.LibraryMigrator.View.Converters
{
    public class ViolationLevelIconConverter : IValueConverter
    {
        /// <summary>
        /// Loaded once per type and shared by all instances, even though the field name suggests
        /// parameter icons.
        /// </summary>
        private static ResourceDictionary parameterIcons = new ResourceDictionary { Source = new Uri("/InteractiveProperties.LibraryMigrator.View;component/Resources/ViolationLevelIcons.xaml", UriKind.Relative) };

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Null or a value that is not a ViolationLevel gives no icon instead of failing the
            // binding.
            if (value == null || !(value is ViolationLevel))
            {
                return null;
            }

            var level = (ViolationLevel)value;

            // Only FatalError, Error and Warning have icons; any other level falls through to
            // null, so nothing is shown.
            switch (level)
            {
                case ViolationLevel.FatalError:
                    return parameterIcons["StatusFatalErrorIcon"];
                case ViolationLevel.Error:
                    return parameterIcons["StatusErrorIcon"];
                case ViolationLevel.Warning:
                    return parameterIcons["StatusWarningIcon"];
            }

            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
