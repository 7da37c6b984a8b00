/*
 * Maps a boolean to one of two configurable cursors, and maps a cursor back to whether it is
 * TrueCursor.
 */
using System;
using System.Globalization;
using System.Windows.Input;
using System.Windows.Data;

namespace Melnotro.ConstraintsManager.UI.Views.Converters
{
    public class BoolToCursorConverter : IValueConverter
    {
        public Cursor TrueCursor { get; set; }

        public Cursor FalseCursor { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only a null parameter selects a cursor; with any parameter set, Convert returns
            // false.
            if (parameter == null)
            {
                return (bool)value == false ? FalseCursor : TrueCursor;
            }
            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is Cursor cursor)
            {
                // Any cursor other than TrueCursor, FalseCursor included, converts back to false.
                return cursor == TrueCursor;
            }
            return false;
        }
    }
}
