/*
 * Keeps the column widths of a WPF Grid equal to the actual widths of a DataGrid's columns,
 * through an attached DataGrid property set on the Grid. Setting the property hooks the DataGrid's
 * LayoutUpdated event. Each layout pass then copies the ActualWidth of column i into
 * ColumnDefinition i, pairing columns only up to the shorter of the two counts.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Behaviors;

using System;
using System.Windows;
using System.Windows.Controls;

public class GridColumnsToDataGridColumnsWidthSynchronizeBehavior
{
    public static readonly DependencyProperty DataGridProperty =
        DependencyProperty.RegisterAttached("DataGrid", typeof(DataGrid), typeof(GridColumnsToDataGridColumnsWidthSynchronizeBehavior),
            new UIPropertyMetadata(null, new PropertyChangedCallback(DataGridChanged)));

    public static void SetDataGrid(DependencyObject target, DataGrid value)
    {
        target.SetValue(DataGridProperty, value);
    }

    public static DataGrid GetDataGrid(DependencyObject target)
    {
        return (DataGrid)target.GetValue(DataGridProperty);
    }

    private static void DataGridChanged(DependencyObject obj, DependencyPropertyChangedEventArgs eventArgs)
    {
        // Only a Grid target is handled, and only when the attached value is a DataGrid; any other
        // target or value leaves everything unhooked.
        if (obj is not Grid grid)
        {
            return;
        }

        var otherObject = grid.GetValue(DataGridProperty);
        var dataGrid = otherObject as DataGrid;
        if (dataGrid == null)
        {
            return;
        }

        dataGrid.LayoutUpdated -= dataGridLayoutChanged;
        dataGrid.LayoutUpdated += dataGridLayoutChanged;

        void dataGridLayoutChanged(object sender, EventArgs e)
        {
            for (var index = 0; index < grid.ColumnDefinitions.Count && index < dataGrid.Columns.Count; index++)
            {
                // Differences of 0.01 or less are skipped, so once the widths match, later layout
                // passes assign no new width; for example, 120.004 against 120 is left alone.
                if (Math.Abs(grid.ColumnDefinitions[index].Width.Value - dataGrid.Columns[index].ActualWidth) <= 0.01)
                {
                    continue;
                }

                grid.ColumnDefinitions[index].Width = new(dataGrid.Columns[index].ActualWidth);
            }
        }
    }
}
