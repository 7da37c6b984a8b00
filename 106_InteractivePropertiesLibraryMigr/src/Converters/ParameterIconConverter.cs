/*
 * Picks an icon for a parameter row from two bound values, its DataSource and a flag, looking the
 * icon up by key in a resource dictionary; the binding is one-way.
 */
using LibraryMigrator.Contracts;
using System;
using System.Windows;
using System.Windows.Data;

namespace InteractiveProperties.LibraryMigrator.View.Converters
{
    public class ParameterIconConverter : IMultiValueConverter
    {
        /// <summary>
        /// Loaded once per type from the assembly's ParameterIcons resource and shared by every
        /// converter instance.
        /// </summary>
        static ResourceDictionary parameterIcons = new ResourceDictionary { Source = new Uri("/InteractiveProperties.LibraryMigrator.View;component/Resources/ParameterIcons.xaml", UriKind.Relative) };

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Exactly two values are required, a boxed DataSource then a bool; any other input,
            // such as an unset binding value or null, yields no icon.
            if (values.Length != 2 || values[0]?.GetType() != typeof(DataSource) || values[1]?.GetType() != typeof(bool))
            {
                return null;
            }

            var source = (DataSource)values[0];

            switch (source)
            {
                case DataSource.System:
                    return parameterIcons["SystemParameterIcon"];
                case DataSource.Template:
                    // The flag matters only for template parameters: true picks the
                    // required-template icon, false the plain template icon; sources not listed
                    // fall through to null.
                    if ((bool)values[1])
                    {
                        return parameterIcons["TemplateRequiredParameterIcon"];
                    }
                    else
                    {
                        return parameterIcons["TemplateParameterIcon"];
                    }
                case DataSource.Library:
                    return parameterIcons["LibraryParameterIcon"];
                case DataSource.User:
                    return parameterIcons["UserParameterIcon"];
            }
            return null;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
