/*
 * Turns any IValidationResult into a warning or error icon, chosen by a ConclusionKind parameter,
 * or null when that kind of problem is absent; converting back throws.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Melnotro.ConstraintsManager.Abstractions.DataModel;
using Melnotro.ConstraintsManager.UI.Models;

namespace Melnotro.ConstraintsManager.UI.Views.Converters
{
    public class ValidationResultsConverter : IValueConverter
    {
        /// <summary>
        /// This static field loads its own copy of the image dictionary, separate from the one in
        /// ValidationBriefConverter.
        /// </summary>
        private static readonly ResourceDictionary images = new ResourceDictionary
        {
            Source = new Uri("/Melnotro.ConstraintsManager.UI;component/Resources/Images.xaml", UriKind.Relative)
        };

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is IValidationResult result)
            {
                if (parameter is ConclusionKind kind)
                {
                    // Warnings and errors are checked independently, so asking for Warning on a
                    // result that has only errors gives null.
                    switch (kind)
                    {
                        case ConclusionKind.Warning:
                            return result.HasWarnings
                                ? images["ValidationWarning"]
                                : null;
                        case ConclusionKind.Error:
                            return result.HasErrors
                                ? images["ValidationError"]
                                : null;
                    }
                }
            }

            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
