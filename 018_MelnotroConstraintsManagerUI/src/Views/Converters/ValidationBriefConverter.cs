/*
 * Turns a document's validation-results view model into a warning or error icon, chosen by a
 * ConclusionKind parameter, or null when that kind of problem is absent. The icons come from an
 * image resource dictionary held in a static field, so one copy is shared by all instances of this
 * converter.
 */
using System;
using System.Globalization;
using System.Windows;
using Melnotro.ConstraintsManager.UI.ViewModels;
using Melnotro.ConstraintsManager.Abstractions.DataModel;

namespace Melnotro.ConstraintsManager.UI.Views.Converters
{
    public class ValidationBriefConverter : System.Windows.Data.IValueConverter
    {
        /// <summary>
        /// The dictionary is created once, when the class is first used; the ValidationWarning and
        /// ValidationError keys read below are looked up in it.
        /// </summary>
        private static readonly ResourceDictionary images = new ResourceDictionary()
        {
            Source = new System.Uri("/Melnotro.ConstraintsManager.UI;component/Resources/Images.xaml", System.UriKind.Relative),
        };

        #region Implementation of IValueConverter

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is DocumentValidationResultsViewModel validationResults)
            {
                if (parameter is ConclusionKind kind)
                {
                    // Any other ConclusionKind, a non-ConclusionKind parameter, or a value of
                    // another type falls through to null, so no image is shown.
                    switch (kind)
                    {
                        case ConclusionKind.Warning:
                            return validationResults.HasWarnings
                                ? images["ValidationWarning"]
                                : null;
                        case ConclusionKind.Error:
                            return validationResults.HasErrors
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

        #endregion
    }
}
