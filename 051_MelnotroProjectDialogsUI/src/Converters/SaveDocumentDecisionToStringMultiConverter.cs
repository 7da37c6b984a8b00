/*
 * Turns a save decision and a checked-out flag into the caption shown for that choice. The
 * conversion is one-way, and unmatched input gives an empty string.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using RT_ProjectDialogs;

namespace Melnotro.ProjectDialogs.UI.Converters
{
    [ValueConversion(typeof(TSaveDocumentDecision), typeof(string))]
    public class SaveDocumentDecisionToStringMultiConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            string result = string.Empty;

            // Expects exactly two values: the decision first and the checked-out flag second. Any
            // other count, order or type, including DependencyProperty.UnsetValue while a binding
            // is unresolved, falls through to an empty caption.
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
                        switch (saveDocValue)
                        {
                            // Only sdNone depends on the flag: a checked-out document gives "Don’t
                            // Save", otherwise "Do nothing". A decision not listed here also
                            // leaves the caption empty.
                            case TSaveDocumentDecision.sdNone:
                                result = isCheckedOut ? "Don’t Save" : "Do nothing";
                                break;
                            case TSaveDocumentDecision.sdModify:
                                result = "Save";
                                break;
                            case TSaveDocumentDecision.sdCheckIn:
                                result = "Save to Server";
                                break;
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// The binding must be one-way, because converting back throws NotSupportedException.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
