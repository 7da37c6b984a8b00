/*
 * Converts a hole type to its display name and back for WPF bindings. The list position of each
 * name is the enum's numeric value. The name list is static, so replacing it through the property
 * changes every converter instance at once.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;
using RT_PCB;

namespace Melnotro.Common.Dialogs.FabricationDialog.Converters
{
    public class HoleTypeToStringConverter : IValueConverter
    {
        private static List<string> holeTypeName = new List<string>()
        {
            "Round",
            "Square",
            "Slot"
        };

        public static List<string> HoleTypeNames
        {
            get { return holeTypeName; }
            set { holeTypeName = value; }
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The boxed value must be a TExtendedHoleType, or the unboxing cast throws. An
            // out-of-range number falls back to "Round".
            int index = (int)(TExtendedHoleType)value;
            if (index < 0 || index >= HoleTypeNames.Count)
            {
                return HoleTypeNames[0];
            }

            return HoleTypeNames[index];
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var index = HoleTypeNames.IndexOf((string)value);
            // Maps a name back to its list position, so "Slot" becomes 2, narrowed to byte before
            // the enum conversion.
            return (TExtendedHoleType)(byte)index;
        }
    }
}
