/*
 * Yields true when the bound value is an IViewModel whose property list has a property named by
 * the parameter, compared ordinally and ignoring case; any other value yields false, and
 * ConvertBack throws, so the converter suits only one-way bindings.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace Melnotro.Designer.InteractiveProperties.Views;

public class HasPropertyOfViewModelConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value is IViewModel viewModel)
        {
            return viewModel.GetPropertyList().Any(p => string.Equals(p.Name, parameter?.ToString(), StringComparison.OrdinalIgnoreCase));
        }

        return false;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new InvalidOperationException($"{nameof(HasPropertyOfViewModelConverter)} can only be used {nameof(BindingMode.OneWay)}.");
    }
}
