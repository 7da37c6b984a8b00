/*
 * Converts Gerber aperture shapes to display names and back, using the list position as the enum
 * value. The names live in one static list shared by all instances, so their order must follow the
 * enum's numbering.
 */
namespace Melnotro.Common.Dialogs.FabricationDialog.Converters
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Windows.Data;
    using RT_GerberOutputs;

    public class ShapeToStringConverter : IValueConverter
    {
        private static List<string> shapeNames = new List<string>()
        {
            "Round",
            "Rectangle",
            "Rounded Rectangle",
            "Octagon",
            "Relief",
            "Oval Relief",
            "Square Relief",
            "Rectangle Relief"
        };

        public static List<string> ShapeNames
        {
            get { return shapeNames; }
            set { shapeNames = value; }
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A negative value shows as "Round". A value of 2, for example, shows as "Rounded
            // Rectangle".
            int index = (int)value;
            if (index < 0)
            {
                return ShapeNames[0];
            }

            return ShapeNames[index];
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Reverses the lookup by position, so "Octagon" yields shape 3.
            return (TApertureShape)ShapeNames.IndexOf((string)value);
        }
    }
}
