/*
 * Converts between TextJustification and AlignmentPoly values for WPF data binding, pairing each
 * of the ten cased members (nine positions plus None) with the member of the same name in the
 * other enum. Convert maps source to target and ConvertBack applies the same pairs in reverse, so
 * a round trip returns the starting value for those ten members. Any input that is not of the
 * expected enum type, or is matched by no case, falls back to BottomLeft in both directions.
 */
using System;
using System.Windows.Data;
using System.Globalization;

using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Contracts;

namespace Melnotro.Designer.InteractiveProperties.Common.Views
{
    public class JustificationToAlignmentPolyConvertor : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The type test also rejects null, because null is not a TextJustification; such input
            // skips the switch and reaches the BottomLeft default.
            if (value is TextJustification)
            {
                TextJustification justification = (TextJustification)value;
                switch (justification)
                {
                    case TextJustification.BottomLeft:
                        return AlignmentPoly.BottomLeft;
                    case TextJustification.BottomCenter:
                        return AlignmentPoly.BottomCenter;
                    case TextJustification.BottomRight:
                        return AlignmentPoly.BottomRight;
                    case TextJustification.CenterLeft:
                        return AlignmentPoly.CenterLeft;
                    case TextJustification.CenterCenter:
                        return AlignmentPoly.CenterCenter;
                    case TextJustification.CenterRight:
                        return AlignmentPoly.CenterRight;
                    case TextJustification.TopLeft:
                        return AlignmentPoly.TopLeft;
                    case TextJustification.TopCenter:
                        return AlignmentPoly.TopCenter;
                    case TextJustification.TopRight:
                        return AlignmentPoly.TopRight;
                    // None has its own case so it stays None instead of falling through to the
                    // BottomLeft default.
                    case TextJustification.None:
                        return AlignmentPoly.None;
                }
            }
            // Reached for null, for a value of another type, or for an enum value numerically
            // outside the ten cases above.
            return AlignmentPoly.BottomLeft;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The same pairs read right to left, so both switches must be edited together to keep
            // round trips exact.
            if (value is AlignmentPoly)
            {
                AlignmentPoly val = (AlignmentPoly)value;
                switch (val)
                {
                    case AlignmentPoly.BottomLeft:
                        return TextJustification.BottomLeft;
                    case AlignmentPoly.BottomCenter:
                        return TextJustification.BottomCenter;
                    case AlignmentPoly.BottomRight:
                        return TextJustification.BottomRight;
                    case AlignmentPoly.CenterLeft:
                        return TextJustification.CenterLeft;
                    case AlignmentPoly.CenterCenter:
                        return TextJustification.CenterCenter;
                    case AlignmentPoly.CenterRight:
                        return TextJustification.CenterRight;
                    case AlignmentPoly.TopLeft:
                        return TextJustification.TopLeft;
                    case AlignmentPoly.TopCenter:
                        return TextJustification.TopCenter;
                    case AlignmentPoly.TopRight:
                        return TextJustification.TopRight;
                    case AlignmentPoly.None:
                        return TextJustification.None;
                }
            }
            // Every path returns a TextJustification, so a binding never receives
            // Binding.DoNothing or UnsetValue from this method, even for null input.
            return TextJustification.BottomLeft;
        }
    }
}
