using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Melnotro.Edp.Interfaces.Extenstions;
using Windows=System.Windows;

namespace Melnotro.Designer.InteractiveProperties.Views;

/// <summary>
///     Used in sub-menus, this converter takes a sub-menu of items and converts it into a single command
///     for a top-level item.
///     This is useful, for instance, when the sub-menu items serve as options for the top-level item,
///     and the first option is the default value.
/// </summary>
/// <seealso cref="Windows.Data.IValueConverter"/>
public class FirstMenuItemToCommandConverter : IValueConverter
{
    /// <summary>
    /// Converts a sub-menu of items into its top-level item command for the first option.
    /// </summary>
    /// <param name="value">The value produced by the binding source.</param>
    /// <param name="targetType">The type of the binding target property.</param>
    /// <param name="parameter">The converter parameter to use.</param>
    /// <param name="culture">The culture to use in the converter.</param>
    /// <returns>A converted value. If the method returns null, the valid null value is used.</returns>
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // An empty or non-MenuItem list yields UnsetValue rather than null, so the target falls
        // back to its default.
        if (value is not IList<MenuItem> subItems || subItems.IsEmpty())
        {
            return DependencyProperty.UnsetValue;
        }

        // The first sub-item's command becomes the default action of the top-level item.
        return subItems.First().Command;
    }

    /// <summary>
    /// Does nothing. This converter deadends.
    /// </summary>
    /// <param name="value">The value that is produced by the binding target.</param>
    /// <param name="targetType">The type to convert to.</param>
    /// <param name="parameter">The converter parameter to use.</param>
    /// <param name="culture">The culture to use in the converter.</param>
    /// <returns>A converted value. If the method returns null, the valid null value is used.</returns>
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        return Binding.DoNothing;
    }
}
