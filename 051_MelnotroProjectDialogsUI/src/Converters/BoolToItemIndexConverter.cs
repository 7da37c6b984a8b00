/*
 * Maps a boolean view-model flag to the selected index of a two-item selector and back. False
 * selects the first item and true selects the second.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Melnotro.ProjectDialogs.UI.Converters
{
    public class BoolToItemIndexConverter : IValueConverter
    {
        //ВАЖНО: Индекс соответствует порядку айтемов в контроле ChangeFileLocation
        private const int FalseIndex = 0;
        private const int TrueIndex = 1;

        /// <summary>
        /// Accepts only a boxed bool. Null or any other type throws ArgumentException, so the bound
        /// source must never be null. Example: true yields 1.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool isMandatoryFileLocation;
            var val = value;

            if (val is bool)
            {
                isMandatoryFileLocation = (bool) val;
            }
            else
            {
                throw new ArgumentException("value");
            }

            return isMandatoryFileLocation ? TrueIndex : FalseIndex;
        }

        /// <summary>
        /// Accepts only a boxed int. An index of -1, which a selector reports when nothing is
        /// selected, or any index above 1 throws ArgumentOutOfRangeException.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            int index;
            var val = value;

            if (val is int)
            {
                index = (int) val;
            }
            else
            {
                throw new ArgumentException("value");
            }

            switch (index)
            {
                case FalseIndex:
                    return false;
                case TrueIndex:
                    return true;
                default:
                    throw new ArgumentOutOfRangeException("value");
            }
        }
    }
}
