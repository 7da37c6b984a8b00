/*
 * Behavior for a DevExpress table view that makes Return move editing straight down to the next
 * data row in the same column, skipping group rows. It applies only when the view is not set to
 * move to the next column on Enter. It hooks the view's PreviewKeyDown while attached and unhooks
 * it on detach.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Mvvm.UI.Interactivity;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;

namespace SchLibGenerationTool.WpfView.Helpers
{
    public class MoveToNextRowBehavior : Behavior<TableView>
    {
        TableView View { get { return AssociatedObject; } }
        GridControl Grid { get { return (GridControl)View.DataControl; } }

        protected override void OnAttached()
        {
            base.OnAttached();
            View.PreviewKeyDown += View_PreviewKeyDown;
        }
        protected override void OnDetaching()
        {
            View.PreviewKeyDown -= View_PreviewKeyDown;
            base.OnDetaching();
        }

        void View_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (!View.EnterMoveNextColumn && e.Key == Key.Return)
            {
                var editor = View.ActiveEditor;
                var popup = editor as PopupBaseEdit;
                // An open popup editor is closed first so the popup does not stay open when focus
                // moves.
                if (popup != null && popup.IsPopupOpen) popup.ClosePopup();

                int rowHandle = GetNextNotGroupedRowHandle();
                // When no data row follows and the current column is one the view is grouped by,
                // the edit is committed in place instead.
                if (rowHandle == int.MinValue && editor != null && View.GroupedColumns.Contains(Grid.CurrentColumn))
                    View.CommitEditing();
                // When there is an active editor and a data row follows, the selection is reset to
                // the single cell in the current column of that row. That row is then focused and
                // an editor is opened there, and marking the event handled stops the grid's own
                // Return handling.
                if (editor != null && rowHandle != int.MinValue)
                {
                    View.Grid.UnselectAll();
                    View.SelectCell(rowHandle, (GridColumn)Grid.CurrentColumn);
                    View.FocusedRowHandle = rowHandle;
                    View.ShowEditor(true);
                    e.Handled = true;
                }
            }
        }

        int GetNextNotGroupedRowHandle()
        {
            int index = Grid.GetRowVisibleIndexByHandle(View.FocusedRowHandle);
            // Walks visible rows after the focused one; group rows have negative handles and
            // are skipped.
            while (index < Grid.VisibleRowCount)
            {
                // The index is advanced before the lookup, so the focused row itself is never
                // returned.
                int rowHandle = Grid.GetRowHandleByVisibleIndex(++index);
                // Row handle 0 is a data row and is accepted by this check.
                if (rowHandle >= 0)
                    return rowHandle;
            }
            // int.MinValue signals that no data row follows the focused one.
            return int.MinValue;
        }
    }
}
