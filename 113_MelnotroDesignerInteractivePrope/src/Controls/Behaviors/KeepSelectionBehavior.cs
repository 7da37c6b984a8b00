/*
 * Keeps a grid's selection across item source and current item changes by remembering selected
 * rows through their KeyFieldName cell values instead of row handles. Selection changes queue a
 * capture of those key values; current item changes queue a restore and item source changes
 * restore at once. A restore selects each row whose key is still found, plus the current row. The
 * stopCapturingSelection flag skips capture while a restore is running.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Melnotro.Controls.Wpf;
using DevExpress.Mvvm.UI.Interactivity;
using DevExpress.Xpf.Grid;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Controls.Behaviors
{
    public class KeepSelectionBehavior : Behavior<Grid>
    {
        /// <summary>
        /// Distinct key values of the selected rows plus the current row; cleared and refilled on
        /// each capture, only read by restore.
        /// </summary>
        private readonly List<object> selectedKeyFieldValues = [];
        private bool stopCapturingSelection;

        /// <summary>
        /// Column whose cell value identifies a row, both when capturing with GetCellValue and when
        /// restoring with FindRowByValue.
        /// </summary>
        public string KeyFieldName { get; set; }

        protected override void OnAttached()
        {
            base.OnAttached();

            AssociatedObject.SelectionChanged += OnSelectionChanged;
            AssociatedObject.CurrentItemChanged += OnCurrentItemChanged;
            AssociatedObject.ItemsSourceChanged += OnItemsSourceChanged;
        }

        protected override void OnDetaching()
        {
            AssociatedObject.SelectionChanged -= OnSelectionChanged;
            AssociatedObject.CurrentItemChanged -= OnCurrentItemChanged;
            AssociatedObject.ItemsSourceChanged -= OnItemsSourceChanged;

            base.OnDetaching();
        }

        private void OnCurrentItemChanged(object sender, CurrentItemChangedEventArgs e)
        {
            // Queued on the dispatcher so the restore runs after the grid has finished handling
            // the current item change.
            Dispatcher.BeginInvoke((Action)RestoreSelection);
        }

        private void OnSelectionChanged(object sender, GridSelectionChangedEventArgs e)
        {
            // Queued as well, so the capture reads the selection after the grid has finished
            // changing it.
            Dispatcher.BeginInvoke((Action)CaptureSelection);
        }

        private void CaptureSelection()
        {
            if (stopCapturingSelection)
            {
                return;
            }

            var grid = AssociatedObject;

            selectedKeyFieldValues.Clear();

            var selectedRowHandles = grid.GetSelectedRowHandles();
            foreach (var selectedRowHandle in selectedRowHandles)
            {
                var selectedKeyFieldValue = grid.GetCellValue(selectedRowHandle, KeyFieldName);
                if (!selectedKeyFieldValues.Contains(selectedKeyFieldValue))
                {
                    selectedKeyFieldValues.Add(selectedKeyFieldValue);
                }
            }

            // The current row's key is stored too, so restore selects it even if it was not
            // selected; when no visible row matches CurrentItem, handle -1 is read.
            var currentItemRowHandle = GetCurrentItemRowHandle();
            var currentItemKeyFieldValue = grid.GetCellValue(currentItemRowHandle, KeyFieldName);
            if (!selectedKeyFieldValues.Contains(currentItemKeyFieldValue))
            {
                selectedKeyFieldValues.Add(currentItemKeyFieldValue);
            }
        }

        private void OnItemsSourceChanged(object sender, ItemsSourceChangedEventArgs e)
        {
            // Selection is cleared only when replacing an earlier source or when the grid is
            // loaded; the restore then runs synchronously.
            if (e.OldItemsSource is not null || AssociatedObject.IsLoaded)
            {
                AssociatedObject.UnselectAll();
            }

            RestoreSelection();
        }

        private void RestoreSelection()
        {
            stopCapturingSelection = true;

            var grid = AssociatedObject;
            var currentItemRowHandle = GetCurrentItemRowHandle();

            // Restore only adds rows to the selection; keys no longer found in the grid
            // (int.MinValue) are skipped.
            foreach (var keyFieldValue in selectedKeyFieldValues)
            {
                var rowHandle = grid.FindRowByValue(KeyFieldName, keyFieldValue);
                if (rowHandle != int.MinValue)
                {
                    grid.SelectItem(rowHandle);
                }
            }

            // If GetSelectedRowHandles returns null the comparison is not false, so the current
            // row is not selected.
            if (grid.GetSelectedRowHandles()?.Contains(currentItemRowHandle) == false)
            {
                grid.SelectItem(currentItemRowHandle);
            }

            stopCapturingSelection = false;
        }

        /// <summary>
        /// Scans visible rows in order and compares each row object with CurrentItem by reference;
        /// returns -1 when none matches.
        /// </summary>
        private int GetCurrentItemRowHandle()
        {
            var grid = AssociatedObject;
            for (int i = 0; i < grid.VisibleRowCount; i++)
            {
                var rowHandle = grid.GetRowHandleByVisibleIndex(i);
                if (grid.CurrentItem == grid.GetRow(rowHandle))
                {
                    return rowHandle;
                }
            }

            return -1;
        }
    }
}
