/*
 * Maps a document name to a DocumentKind by parsing, case-insensitively, the string that
 * CommentThread.GetDocumentKind returns. Input that is not a string, or a result that cannot be
 * parsed, gives DocumentKind.Unknown, and ConvertBack does nothing.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Melnotro.Comments.Contracts.Model;
using Melnotro.Comments.UI.Models;

namespace Melnotro.Comments.UI.Utilities.Converters
{
    [ValueConversion(typeof(string), typeof(DocumentKind))]
    public class DocumentNameToKindConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if(value is string text && Enum.TryParse(CommentThread.GetDocumentKind(text), true, out DocumentKind result))
            {
                return result;
            }
            return DocumentKind.Unknown;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
