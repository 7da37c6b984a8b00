/*
 * Adds up the issue counts of all HealthCheckCategoryWrapper items in a read-only collection and
 * shows the total as text; the conversion only works one way.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Converters;

using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Wrappers;
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

public class HealthCheckCategoryItemsToCountIssuesConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value == null)
            return string.Empty;

        var readOnlyCollection = (ReadOnlyObservableCollection<object>)value;
        var items = readOnlyCollection.OfType<HealthCheckCategoryWrapper>();

        // Wrappers whose Issues list is null count as zero, and OfType already skips items of
        // other types.
        var countIssue = items.Where(item => item.Issues != null)
                              .Select(item => item.Issues.Count)
                              .Sum();

        // A total of zero gives an empty string instead of "0"; for example, counts 2, null and 3
        // give "5".
        if (countIssue <= 0)
            return string.Empty;

        return countIssue.ToString();
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotSupportedException();
    }
}
