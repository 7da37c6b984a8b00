/*
 * Maps a column view model to the matching column of the attached GridControlEx, and maps a grid
 * column back to a new column view model built from its band tag, tag and header.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Melnotro.ConstraintsManager.UI.ViewModels.GridColumns;
using Melnotro.ConstraintsManager.UI.Views.Controls.Grids;
using DevExpress.Xpf.Grid;

namespace Melnotro.ConstraintsManager.UI.Views.Converters
{
    public class GridColumnConverter : IValueConverter
    {
        public GridControlEx Grid { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (Grid == null || !(value is ColumnViewModel column))
            {
                return null;
            }

            // The column is found through the collection's string indexer, keyed by the view
            // model's FieldPropertyName.
            return Grid.Columns[column.FieldPropertyName];
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is GridColumn column))
            {
                return null;
            }

            // A null band, tag or header becomes a null string, and the rebuilt model always gets
            // true, 0 and FixedStyle.None for its other arguments, whatever the column's own
            // state.
            return new ColumnViewModel(column.ParentBand?.Tag?.ToString(), column.Tag?.ToString(), column.Header?.ToString(), true, 0, FixedStyle.None);
        }
    }
}
