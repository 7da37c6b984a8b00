/*
 * Chooses the foreground brush for a constraint grid cell from five bound values: the cell item, a
 * values-set flag, a unit-name flag, and validation error and warning flags. If values are set in
 * cells, the normal text brush wins. Otherwise, constraint data without a unit name gets the
 * constraint-set foreground, and other items get the error brush, then the warning brush.
 * Everything else falls back to the text brush. Because it is a markup extension that returns
 * itself, XAML can use it inline as the converter.
 */
using System;
using System.Windows.Data;
using System.Windows.Markup;
using Melnotro.ConstraintsManager.Abstractions;
using Melnotro.Controls.Wpf.Helpers;
using Melnotro.ConstraintsManager.UI.Utils;

namespace Melnotro.ConstraintsManager.UI.Views.Converters
{
    public class ConstraintCellToForegroundConverter : MarkupExtension, IMultiValueConverter
    {
        public override object ProvideValue(IServiceProvider serviceProvider) => this;

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            bool isValueSetInCells;

            // A missing or non-bool flag counts as false, so it never triggers the early text
            // brush.
            if(values[1] is bool temp)
            {
                isValueSetInCells = temp;
            }
            else
            {
                isValueSetInCells = false;
            }

            if(isValueSetInCells)
            {
                return ResourceHelper.GetSolidBrushByKey(nameof(ThemeUIHelper.TextBrush));
            }

            bool hasUnitName;
            bool hasValidationError;
            bool hasValidationWarning;

            // The validation flags at indices 3 and 4 are read only for items that are not
            // IConstraintData; constraint data never gets the error or warning brush here.
            if(values[0] is IConstraintData)
            {
                if(values[2] is bool)
                {
                    hasUnitName = (bool)values[2];

                    // A constraint whose unit-name flag is true, or is not a bool, falls through
                    // to the text brush.
                    if(hasUnitName == false)
                    {
                        return ThemeUIHelper.ConstraintSetForeground;
                    }
                }
            }
            else
            {
                if(values[3] is bool)
                {
                    hasValidationError = (bool)values[3];
                }
                else
                {
                    hasValidationError = false;
                }

                // Errors are checked before warnings, so with values {item, false, _, true, true}
                // the error brush is returned.
                if(hasValidationError)
                {
                    return ResourceHelper.GetSolidBrushByKey(nameof(ThemeUIHelper.ErrorBrush));
                }

                if(values[4] is bool)
                {
                    hasValidationWarning = (bool)values[4];
                }
                else
                {
                    hasValidationWarning = false;
                }

                if (hasValidationWarning)
                {
                    return ResourceHelper.GetSolidBrushByKey(nameof(ThemeUIHelper.WarningBrush));
                }
            }

            return ResourceHelper.GetSolidBrushByKey(nameof(ThemeUIHelper.TextBrush));
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            return new[]
            {
                (object)System.Windows.DependencyProperty.UnsetValue
            };
        }
    }
}
