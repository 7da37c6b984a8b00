/*
 * Code-behind for a panel built around an editable data grid and a splitter-resized grid row. Key
 * handlers make Enter toggle cell editing and Escape cancel an edit or clear the selection.
 * Per-row handlers switch the cursor of a selected row between Hand and IBeam while Ctrl is held,
 * matching the rule that selecting a cell starts editing unless Ctrl is down. Row-height
 * persistence goes through a helper created on the first InitializeStorageSettings call, so
 * RestoreState and SaveState do nothing before that call.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Views.BoardParameters;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Views;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.View.SettingsStorageHelpers;

public partial class StringsPanel : IStorableStateControl
{
    /// <summary>
    /// Storage key handed to the helper, which uses it together with the class name.
    /// </summary>
    private const string StringsPanelKey = "DocumentParametersPanel";
    private const double DefaultHeight = 448;

    /// <summary>
    /// Stays null until the first InitializeStorageSettings call; every later call reuses this
    /// instance.
    /// </summary>
    private GridRowHeightStorageHelper? gridRowHeightStorageHelper;

    public StringsPanel()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Acts only when the key comes from a cell. Enter commits an open edit or begins a new one,
    /// and is marked handled so the grid's own Enter navigation does not also run.
    /// </summary>
    private void StringsDataGrid_OnPreviewKeyDown(object sender, KeyEventArgs e)
    {
        if (sender is not DataGrid grid || e.OriginalSource is not DataGridCell cell)
        {
            return;
        }

        switch (e.Key)
        {
            case Key.Enter:
                if (cell.IsEditing)
                {
                    grid.CommitEdit();
                }
                else
                {
                    grid.BeginEdit();
                }

                e.Handled = true;
                break;
            case Key.Escape:
                if (cell.IsEditing)
                {
                    // Returning here leaves e.Handled false, so the grid still gets the Escape
                    // after the edit is cancelled; the selection is cleared only when nothing was
                    // being edited.
                    grid.CancelEdit();
                    return;
                }

                grid.UnselectAll();
                break;
        }
    }

    /// <summary>
    /// The first call builds the helper with the fixed key and default height; later calls keep
    /// that helper and only change its class name.
    /// </summary>
    public void InitializeStorageSettings(string className, ISettingsService service)
    {
        if (gridRowHeightStorageHelper == null)
        {
            gridRowHeightStorageHelper = new GridRowHeightStorageHelper(
                BoardParametersTableRowDefinition,
                ResizingGridSplitter,
                service,
                className,
                StringsPanelKey,
                DefaultHeight);

            return;
        }

        gridRowHeightStorageHelper.UpdatePrimitiveClassName(className);
    }

    public void RestoreState() => this.gridRowHeightStorageHelper?.RestoreState();

    public void SaveState() => this.gridRowHeightStorageHelper?.SaveState();

    /// <summary>
    /// Rows get their handlers when loaded and lose them in the unloading handler, so a row loaded
    /// again does not end up with duplicate subscriptions.
    /// </summary>
    private void StringsDataGrid_OnLoadingRow(object sender, DataGridRowEventArgs e)
    {
        e.Row.PreviewKeyDown += RowOnPreviewKeyDown;
        e.Row.PreviewKeyUp += RowOnPreviewKeyUp;
        e.Row.MouseMove += RowOnMouseMove;
    }

    private void StringsDataGrid_OnUnloadingRow(object sender, DataGridRowEventArgs e)
    {
        e.Row.PreviewKeyDown -= RowOnPreviewKeyDown;
        e.Row.PreviewKeyUp -= RowOnPreviewKeyUp;
        e.Row.MouseMove -= RowOnMouseMove;
    }

    /// <summary>
    /// Selected rows show Hand while Ctrl is held and IBeam otherwise; unselected rows show Arrow.
    /// </summary>
    private void RowOnMouseMove(object sender, MouseEventArgs e)
    {
        if (sender is not DataGridRow row)
        {
            return;
        }

        if (row.IsSelected)
        {
            row.Cursor = IsControlKeyPressed() ? Cursors.Hand : Cursors.IBeam;
            return;
        }

        row.Cursor = Cursors.Arrow;
    }

    /// <summary>
    /// Updates the cursor as soon as Ctrl goes down, without waiting for the next mouse move, but
    /// only for the row that is both selected and under the mouse.
    /// </summary>
    private void RowOnPreviewKeyDown(object sender, KeyEventArgs e)
    {
        if (sender is DataGridRow row && e.Key is Key.LeftCtrl or Key.RightCtrl)
        {
            SetCursorForSelectedAndHoveredRow(row, Cursors.Hand);
        }
    }

    private void RowOnPreviewKeyUp(object sender, KeyEventArgs e)
    {
        if (sender is DataGridRow row && e.Key is Key.LeftCtrl or Key.RightCtrl)
        {
            SetCursorForSelectedAndHoveredRow(row, Cursors.IBeam);
        }
    }

    private void SetCursorForSelectedAndHoveredRow(DataGridRow dataGridRow, Cursor cursor)
    {
        if (dataGridRow.IsSelected && dataGridRow.IsMouseOver)
        {
            dataGridRow.Cursor = cursor;
        }
    }

    private bool IsControlKeyPressed() => Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl);

    /// <summary>
    /// The exact type check ignores selection events from other sources. Holding Ctrl selects a
    /// cell without starting an edit.
    /// </summary>
    private void DataGridCell_Selected(object sender, RoutedEventArgs e)
    {
        if (e.OriginalSource.GetType() == typeof(DataGridCell) && !IsControlKeyPressed())
        {
            ((DataGrid)sender).BeginEdit(e);
        }
    }
}
