/*
 * A one-way WPF converter that turns a ConclusionKind into the matching validation image from a
 * shared resource dictionary, for bindings that show warning or error icons.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Melnotro.ConstraintsManager.Abstractions.DataModel;

namespace InteractiveProperties.Providers.CM.Views.Converters
{
    public class ConclusionKindConverter : IValueConverter
    {
        /// <summary>
        /// Static, so the dictionary is loaded once for the type and shared by all converter
        /// instances; the relative URI points into a different assembly's Images.xaml.
        /// </summary>
        private static readonly ResourceDictionary images = new ResourceDictionary { Source = new Uri("/Melnotro.ConstraintsManager.UI;component/Resources/Images.xaml", UriKind.Relative) };

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Warning and Error return their images, while any other kind, or a value that is not
            // a ConclusionKind, yields null, so no icon appears.
            if (value is ConclusionKind)
            {
                switch ((ConclusionKind)value)
                {
                    case ConclusionKind.Warning:
                        return images["ValidationWarning"];
                    case ConclusionKind.Error:
                        return images["ValidationError"];
                }
            }
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Two-way bindings cannot use this converter, because converting back always throws.
            throw new NotSupportedException();
        }
    }
}
