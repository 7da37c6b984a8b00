/*
 * Keeps a resizable grid row's height in stored settings and turns tab-separated clipboard text
 * into a paste into the grid. The constructor asks StorableStateControlHelper to feed settings
 * from the DataContext. InitializeStorageSettings builds the row-height helper once; RestoreState
 * and SaveState forward to it. Pasting is allowed only when the grid is unsorted or sorted
 * ascending by the Index column. The parsed rows go to the view model, anchored at the topmost
 * selected row and the current column.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Views;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.View;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.View.SettingsStorageHelpers;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.OutlineVertices;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.Views
{
    /// <summary>
    /// Interaction logic for OutlineVerticesView.xaml
    /// </summary>
    [HasCustomReadOnlyBehavior]
    public partial class OutlineVerticesView : IStorableStateControl
    {
        private const string OutlineVerticesViewKey = nameof(OutlineVerticesView);
        private const double DefaultSize = 110;

        /// <summary>
        /// Set on the first InitializeStorageSettings call; until then it is null, so RestoreState
        /// and SaveState do nothing.
        /// </summary>
        GridRowHeightStorageHelper gridRowHeightStorageHelper;

        public OutlineVerticesView()
        {
            InitializeComponent();
            StorableStateControlHelper.FeedSettingsDataFromDataContext(this, this);
        }

        #region IStorableStateControl implementation 
        
        public void InitializeStorageSettings(string className, ISettingsService service)
        {
            if (gridRowHeightStorageHelper == null)
            {
                gridRowHeightStorageHelper = new GridRowHeightStorageHelper(RowWithOutlineVertices, ResizingGridSplitter, service, className, OutlineVerticesViewKey, DefaultSize);
            }
            else
            {
                // Later calls keep the existing helper, bound to the same row and splitter, and
                // only switch the class name it stores under.
                gridRowHeightStorageHelper.UpdatePrimitiveClassName(className);
            }
        }

        public void RestoreState()
        {
            gridRowHeightStorageHelper?.RestoreState();
        }
        
        public void SaveState()
        {
            gridRowHeightStorageHelper?.SaveState();
        }
    
        #endregion

        private void DataGrid_OnPastingFromClipboard(object sender, PastingFromClipboardEventArgs e)
        {
            var grid = (Melnotro.Controls.Wpf.Grid)sender;

            if (DataContext is not OutlineVerticesViewModel viewModel || !Clipboard.ContainsData(DataFormats.UnicodeText))
            {
                return;
            }

            // Paste is only allowed when the grid is unsorted or sorted by index in ascending order
            GridColumn currentSortOrderColumn = grid.Columns.FirstOrDefault(c => c.SortOrder != DevExpress.Data.ColumnSortOrder.None);
            if (currentSortOrderColumn != null)
            {
                // The column header is compared with the localized Index resource string; any
                // other sorted column, or Index sorted descending, shows an error and stops.
                if (!(Properties.Resources.Index.Equals(currentSortOrderColumn.Header) &&
                    currentSortOrderColumn.SortOrder == DevExpress.Data.ColumnSortOrder.Ascending))
                {
                    Melnotro.Controls.Wpf.MessageBox.ShowError(Properties.Resources.CannotPasteVerticesWhenSortedNotByIndex, "Error");
                    return;
                }
            }

            string clipboardData = Clipboard.GetData(DataFormats.UnicodeText).ToString();
            if (string.IsNullOrEmpty(clipboardData))
            {
                return;
            }

            // Text is split into rows on '\n' with empty lines dropped, and each row into cells on
            // '\t'; for example "1\t2\r\n3\t4\n" gives [["1","2\r"],["3","4"]].
            string[][] rows = clipboardData.Split('\n').Where(r => !string.IsNullOrEmpty(r)).Select(r => r.Split('\t')).ToArray();
            if (!rows.Any())
            {
                return;
            }

            // Find the destination grid location.
            var selectedRows = grid.GetSelectedRowHandles();
            // Pasting starts at the topmost selected row handle, or at row 0 when nothing is
            // selected.
            int offsetRow = selectedRows.Any() ? selectedRows.Min() : 0;

            GridColumn currentColumn = (grid.CurrentColumn ?? grid.Columns.FirstOrDefault()) as GridColumn;
            // The column offset is the current column's index, falling back to the first column
            // when there is no current column.
            int offsetColumn = grid.Columns.IndexOf(currentColumn);

            // Handled is set only when the view model reports success; otherwise the event stays
            // unhandled.
            if (viewModel.PasteData(rows, offsetRow, offsetColumn))
            {
                e.Handled = true;
            }
        }
    }
}
