/*
 * Decides the visibility of an element in a grid cell from the column's field name, the cell
 * value, and a parameter naming the kind of scope expression the element serves. Only FromScope
 * and ToScope columns that hold an advanced scope expression model can be visible; every other
 * case collapses.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using DevExpress.Xpf.Grid;
using Melnotro.ConstraintsManager.UI.Models.Advanced;

namespace Melnotro.ConstraintsManager.UI.Views.Converters
{
    public class ScopeColumnToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var columnData = value as GridColumnData;
            if (columnData == null)
                return Visibility.Collapsed;

            if (columnData.Column?.FieldName != "FromScope" && columnData.Column?.FieldName != "ToScope")
                return Visibility.Collapsed;
            var model = columnData.Value as AdvancedScopeExpressionModel;
            // A null parameter collapses the element even when the column and model match.
            if (model != null && parameter != null)
            {
                var conditionValue = parameter.ToString();
                // With "Named" the element shows for named expressions, with "Custom" for
                // non-named ones, and with any other parameter text it is visible either way.
                switch (conditionValue)
                {
                    case "Named":
                        return model.IsNamedExpression ? Visibility.Visible : Visibility.Collapsed;
                    case "Custom":
                        return model.IsNamedExpression ? Visibility.Collapsed : Visibility.Visible;
                    default:
                        return Visibility.Visible;
                }
            }

            return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return DependencyProperty.UnsetValue;
        }
    }
}
