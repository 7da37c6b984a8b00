/*
 * Pins and unpins a DataGrid column from a toggle button inside its header. On attach it finds the
 * header's CustomBoundColumn and the owning grid, and only then hooks Checked and Unchecked.
 * Checking moves the column just after the last pinned column, and unchecking moves it back among
 * the unpinned columns by OrderIndex. Both paths clamp the target into the grid's column range
 * before updating IsPinned.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Interactivity;
using Melnotro.Controls.Wpf.DragDropSupport;
using Melnotro.VariantManager.UI.Controls.Grids;

namespace Melnotro.VariantManager.UI.Behaviors
{
    public class PinUnpinColumnBehavior : Behavior<ToggleButton>
    {
        private CustomBoundColumn parentColumn;
        private DataGrid parentDataGrid;

        private IEnumerable<CustomBoundColumn> PinnedColumns => parentDataGrid.Columns.OfType<CustomBoundColumn>()
            .Where(column => column.IsPinned);

        private IEnumerable<CustomBoundColumn> UnpinnedColumns => parentDataGrid.Columns.OfType<CustomBoundColumn>()
            .Where(column => !column.IsPinned);

        public int MinColumnDisplayIndex { get; set; }

        protected override void OnAttached()
        {
            base.OnAttached();

            var parentHeaderColumn = AssociatedObject.GetVisualAncestor<DataGridColumnHeader>();
            if (parentHeaderColumn?.Column is CustomBoundColumn column)
            {
                this.parentColumn = column;
                this.parentDataGrid = this.parentColumn.GetDataGridOwner;

                AssociatedObject.Checked += AssociatedObjectOnChecked;
                AssociatedObject.Unchecked += AssociatedObjectOnUnchecked;
            }
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();

            AssociatedObject.Checked -= AssociatedObjectOnChecked;
            AssociatedObject.Unchecked -= AssociatedObjectOnUnchecked;
        }

        private void AssociatedObjectOnChecked(object sender, RoutedEventArgs e)
        {
            var pinnedColumns = PinnedColumns.ToArray();
            // IsPinned is set after the move, so the column itself is not counted here. Pinned
            // columns at display 0 and 1 give a target of 2, and with none pinned the target is
            // MinColumnDisplayIndex.
            var pinnedMaxColumnDisplayIndex = pinnedColumns.Any() ? pinnedColumns.Max(column => column.DisplayIndex) + 1 : MinColumnDisplayIndex;
            
            parentColumn.DisplayIndex = GetValidatedColumnIndex(pinnedMaxColumnDisplayIndex);
            parentColumn.IsPinned = true;
        }

        private void AssociatedObjectOnUnchecked(object sender, RoutedEventArgs e)
        {
            int newDisplayIndex = MinColumnDisplayIndex + parentColumn.OrderIndex;
            // The column still counts as pinned here, so it is skipped. The first unpinned column
            // in collection order whose OrderIndex is at or above its own decides the target;
            // otherwise MinColumnDisplayIndex plus OrderIndex is used.
            foreach (var column in UnpinnedColumns)
            {
                if (parentColumn.OrderIndex <= column.OrderIndex)
                {
                    // Minus one because moving a column rightwards shifts the columns in between
                    // to the left. Moving it from display 0 to 4 puts it right before a neighbour
                    // at 5.
                    newDisplayIndex = column.DisplayIndex - 1;
                    break;
                }
            }

            parentColumn.DisplayIndex = GetValidatedColumnIndex(newDisplayIndex);
            parentColumn.IsPinned = false;
        }

        private int GetValidatedColumnIndex(int displayIndex)
        {
            if (displayIndex < 0)
            {
                return 0;
            }

            if (displayIndex > parentDataGrid.Columns.Count - 1)
            {
                return parentDataGrid.Columns.Count - 1;
            }

            return displayIndex;
        }
    }
}
