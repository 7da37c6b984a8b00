/*
 * Builds context-menu items from a bound collection and a shared command, passing each source
 * object as the command parameter so one command serves every item.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Converters
{
	public class CollectionToMenuItemConverter : IMultiValueConverter
	{
		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			// With fewer than two inputs, or when the first is not a collection or the second not
			// a command, the input array is returned unchanged.
			if (values.Length < 2)
				return values;

			var collection = values[0] as IEnumerable;
			var command = values[1] as ICommand;
			if (command != null && collection != null)
			{
				var items = new List<MenuItem>();
				// Each element must be an IMenuItemSource, since the foreach casts it, and the
				// header is its string form.
				foreach (IMenuItemSource itemSource in collection)
				{				
					items.Add(new MenuItem
					{
						IsCheckable = itemSource.IsCheckable,
						Header = itemSource + string.Empty,
						Command = command,
						CommandParameter = itemSource,
						IsChecked = itemSource.IsChecked,
						IsEnabled = itemSource.IsEnabled
					});
				}
				return items;
			}

			return values;
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			return new[] { DependencyProperty.UnsetValue };
		}
	}
}
