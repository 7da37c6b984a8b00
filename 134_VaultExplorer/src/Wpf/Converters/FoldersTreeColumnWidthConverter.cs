/*
 * Converts a bound double into a pixel GridLength for the folders tree column and back, so the
 * column width can be bound two-way to a double.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using VaultExplorer.Common.Wpf.Converters;

namespace VaultExplorer.Wpf.Converters
{
    [ValueConversion(typeof(double), typeof(GridLength))]
    public class FoldersTreeColumnWidthConverter : VaultConverterBase
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The width is wrapped as an absolute pixel length.
            return new GridLength((double)value, GridUnitType.Pixel);
        }

        public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var gridLength = (GridLength)value;
            // An Auto or Star length has no pixel value, so it comes back as 220; a 150-pixel
            // length returns 150.
            return gridLength.IsAbsolute ? gridLength.Value : 220d;
        }
    }
}
