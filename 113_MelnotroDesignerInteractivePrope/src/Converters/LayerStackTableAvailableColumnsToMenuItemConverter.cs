/*
 * Builds menu items for choosing layer stack table columns. values[0] supplies the column view
 * models and values[1] supplies the command that each item runs. Each
 * LayerStackTableColumnViewModel becomes one MenuItem that copies its checkable, checked and
 * enabled state. The view model is also passed as the item's command parameter, so the command
 * knows which column was picked.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Converters;

using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.LayerStackTableColumns;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

public class LayerStackTableAvailableColumnsToMenuItemConverter : IMultiValueConverter
{
    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
        // Fewer than two values means the binding is set up wrongly, and the converter throws at
        // once.
        if (values.Length < 2)
            throw new ArgumentException("parameter \"values\" need to have at \"[0]\" IEnumerable<LayerStackTableColumnViewModel> and at \"[1]\" ICommand");

        var viewModels = values[0] as IEnumerable;
        var command = values[1] as ICommand;

        if (command != null && viewModels != null)
        {
            var menuItems = new List<MenuItem>();
            // Items of other types in the sequence are skipped.
            foreach (var viewModel in viewModels.OfType<LayerStackTableColumnViewModel>())
            {
                menuItems.Add(new MenuItem()
                {
                    IsCheckable = viewModel.IsCheckable,
                    Header = viewModel.Name ?? string.Empty,
                    Command = command,
                    CommandParameter = viewModel,
                    IsChecked = viewModel.IsChecked,
                    IsEnabled = viewModel.IsEnabled
                });
            }

            return menuItems;
        }

        // If either input is missing or of the wrong type, the input array itself is returned
        // instead of a list.
        return values;
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
    {
        return new[] { DependencyProperty.UnsetValue };
    }
}
