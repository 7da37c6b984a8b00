/*
 * Picks the foreground brush for a rule grid cell from a display value and a values-set flag. If
 * values are set in cells, the normal text brush is used. Otherwise a display value is checked in
 * this order: an empty non-default rule is shown in a faded disabled colour, then validation
 * errors, validation warnings, and a template rule with exactly one data entry each get their own
 * brush. Anything else uses the text brush.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Media;
using Melnotro.ConstraintsManager.Abstractions;
using Melnotro.Controls.Wpf.Helpers;
using Melnotro.ConstraintsManager.UI.Models.Presenters;
using Melnotro.ConstraintsManager.UI.Models.Rules;
using Melnotro.ConstraintsManager.UI.Utils;

namespace Melnotro.ConstraintsManager.UI.Views.Converters
{
    public class RuleCellToForegroundConverter : MarkupExtension, IMultiValueConverter
    {
        public override object ProvideValue(IServiceProvider serviceProvider) => this;

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            bool isValueSetInCells;

            if (values[1] is bool temp)
            {
                isValueSetInCells = temp;
            }
            else
            {
                isValueSetInCells = false;
            }

            if(isValueSetInCells)
            {
                return ResourceHelper.GetSolidBrushByKey("TextBrush");
            }

            if (values[0] is IDisplayValue displayValue)
            {
                BaseRule rule = displayValue.Rule;
                // Emptiness is tested first, so an empty non-default rule is greyed out even if it
                // has validation errors.
                if (displayValue.IsEmpty && !rule.IsDefault)
                {
                    // A new brush is created on every call, using the themed disabled text colour
                    // at 0.6 opacity.
                    return new SolidColorBrush(ResourceHelper.GetResourceByKey<Color>(nameof(ThemeUIHelper.TextDisabledColor))) { Opacity = .6 };
                }

                if (rule.HasValidationErrors)
                {
                    return ResourceHelper.GetSolidBrushByKey(nameof(ThemeUIHelper.ErrorBrush));
                }

                if (rule.HasValidationWarnings)
                {
                    return ResourceHelper.GetSolidBrushByKey(nameof(ThemeUIHelper.WarningBrush));
                }

                // Using a template is not enough on its own; NumberRuleDatas must also be exactly
                // 1 to get the constraint-set foreground.
                if (rule.IsTemplateUsed && rule.NumberRuleDatas == 1)
                {
                    return ThemeUIHelper.ConstraintSetForeground;
                }
            }

            return ResourceHelper.GetSolidBrushByKey(nameof(ThemeUIHelper.TextBrush));
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            return new object[] 
            {
                DependencyProperty.UnsetValue
            };
        }
    }
}
