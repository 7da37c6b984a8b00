/*
 * Reads the name of a group of items from the first HealthCheckCategoryWrapper in the group's
 * read-only item collection; null input gives an empty string, and the conversion only works one
 * way.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Converters;

using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Wrappers;
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

public class GroupIndexToGroupNameConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value == null)
            return string.Empty;

        // A non-null value of any other type makes this cast throw.
        var readOnlyCollection = (ReadOnlyObservableCollection<object>)value;
        var items = readOnlyCollection.OfType<HealthCheckCategoryWrapper>();

        // Gives null when the collection holds no wrapper.
        return items?.FirstOrDefault()?.GroupName;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotSupportedException();
    }
}
