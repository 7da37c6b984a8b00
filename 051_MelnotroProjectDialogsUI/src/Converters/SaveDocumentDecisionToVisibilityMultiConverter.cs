/*
 * Decides whether a save-decision entry is shown. It is collapsed only for sdNone on a document
 * that is not checked out, and visible in every other case, including malformed input.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using RT_ProjectDialogs;

namespace Melnotro.ProjectDialogs.UI.Converters
{
    [ValueConversion(typeof(TSaveDocumentDecision), typeof(string))]
    public class SaveDocumentDecisionToVisibilityMultiConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var result = Visibility.Visible;

            // Takes the same inputs as the caption converter, decision first and flag second.
            // Example: (sdModify, false) stays Visible, (sdNone, false) becomes Collapsed and
            // (sdNone, true) stays Visible.
            if (values.Length == 2)
            {
                object value0;
                object value1;

                value0 = values[0];
                value1 = values[1];

                if (value0 is TSaveDocumentDecision)
                {
                    var saveDocValue = (TSaveDocumentDecision) value0;
                    if (value1 is bool)
                    {
                        var isCheckedOut = (bool) value1;

                        if (saveDocValue == TSaveDocumentDecision.sdNone && !isCheckedOut)
                        {
                            result = Visibility.Collapsed;
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Works one-way only; converting back throws NotSupportedException.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
