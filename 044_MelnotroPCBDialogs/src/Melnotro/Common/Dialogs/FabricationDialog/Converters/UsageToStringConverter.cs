/*
 * Turns aperture usage values into display names for WPF bindings and back. The position in the
 * shared static list is the enum value, so reordering the list changes which usage a name maps to.
 */
namespace Melnotro.Common.Dialogs.FabricationDialog.Converters
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Windows.Data;
    using RT_GerberOutputs;

    public class UsageToStringConverter : IValueConverter
    {
        private static List<string> useForNames = new List<string>()
        {
            "Flashing",
            "Drawing",
            "Anything"
        };

        public static List<string> UseForNames
        {
            get { return useForNames; }
            set { useForNames = value; }
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A negative value falls back to "Flashing". A value of 1 shows as "Drawing".
            int index = (int)value;
            if (index < 0)
            {
                return UseForNames[0];
            }

            return UseForNames[index];
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // "Anything" maps back to usage 2 through its list index.
            return (TApertureUsage)UseForNames.IndexOf((string)value);
        }
    }
}
