/*
 * Decides whether the special string editor shows: true only for a view model and a property that
 * allows that form, with more than one object.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Windows = System.Windows;
using Melnotro.Designer.InteractiveProperties.Contracts;

namespace Melnotro.Designer.InteractiveProperties.Views;

public class ShowEditorConverter : IMultiValueConverter
{
    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
        // Fewer than two values, or a null or unset first or second value, yield false before any
        // type check.
        if (values is null || values == Windows.DependencyProperty.UnsetValue
            || values.Length < 2
            || values[0] is null || values[0] == Windows.DependencyProperty.UnsetValue
            || values[1] is null || values[1] == Windows.DependencyProperty.UnsetValue)
        {
            return false;
        }

        return values[0] is IViewModel viewModel
               && values[1] is IViewModelProperty property
               && viewModel.CanShowSpecialStringForm(property)
               && viewModel.ObjectCount > 1;
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
    {
        throw new NotImplementedException();
    }
}
