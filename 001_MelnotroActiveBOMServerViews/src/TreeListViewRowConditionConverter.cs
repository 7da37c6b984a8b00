/*
 * A one-way WPF value converter that turns a DevExpress tree-list row's data into a boolean by
 * calling the delegate in Condition. Bindings can therefore test rows with any predicate, while
 * converting back throws NotSupportedException.
 */
using DevExpress.Xpf.Grid.TreeList;
using System;
using System.Windows.Data;

namespace Melnotro.ActiveBOM.Server.Views
{
    public class TreeListViewRowConditionConverter : IValueConverter
    {
        public Func<TreeListRowData, bool> Condition { get; set; }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Condition must be assigned before the first conversion; otherwise an exception is
            // thrown.
            if (Condition == null)
            {
                throw new InvalidOperationException("Condition is not assigned.");
            }
            TreeListRowData rowData = (TreeListRowData)value;
            return Condition(rowData);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
