/*
 * Behavior that spreads an edit across a multi-cell selection in a DevExpress table view: while
 * one cell's value is changing, the same value is written into the other selected cells. When the
 * edited cell's change completes, the optional AfterEditCommand runs, and the grid data is
 * refreshed if a multi-cell write happened. A change of focused row also triggers that pending
 * refresh, and the wasMultiEdit flag carries the pending state between these events.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Mvvm.UI.Interactivity;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using SchLibGenerationTool.Common;

namespace SchLibGenerationTool.WpfView.Helpers
{
    public class MultipleCellEditBehavior : Behavior<TableView>
    {
        TableView View { get { return AssociatedObject; } }
        GridControl Grid { get { return (GridControl)View.DataControl; } }

        /// <summary>
        /// Set when values are copied to other cells and cleared by the next refresh, so
        /// RefreshData runs once per multi-edit.
        /// </summary>
        bool wasMultiEdit;

        public static readonly DependencyProperty AfterEditCommandProperty =
            DependencyProperty.Register("AfterEditCommand", typeof(ICommand), typeof(MultipleCellEditBehavior), new PropertyMetadata(null));

        public ICommand AfterEditCommand
        {
            get { return (ICommand)GetValue(AfterEditCommandProperty); }
            set { SetValue(AfterEditCommandProperty, value); }
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            View.CellValueChanging += View_CellValueChanging;
            View.CellValueChanged += View_CellValueChanged;
            View.FocusedRowHandleChanged += View_FocusedRowHandleChanged;
        }
        protected override void OnDetaching()
        {
            View.CellValueChanging -= View_CellValueChanging;
            View.CellValueChanged -= View_CellValueChanged;
            View.FocusedRowHandleChanged -= View_FocusedRowHandleChanged;
            base.OnDetaching();
        }

        void View_CellValueChanging(object sender, CellValueChangedEventArgs e)
        {
            var selectedCells = View.GetSelectedCells();
            if (selectedCells.Count > 1)
            {
                // Targets exclude the cell being edited. With a combo box editor, only cells in
                // the current column qualify; otherwise any selected cell whose column holds
                // strings qualifies, in any column. For example, typing in a text cell while three
                // string cells and one numeric cell are selected writes to the two other string
                // cells.
                var editableCells = selectedCells.Where(cell => cell.RowHandle != e.RowHandle || cell.Column != e.Column)
                    .Where(cell => (View.ActiveEditor is ComboBoxEdit) ? cell.Column == Grid.CurrentColumn : cell.Column.FieldType == typeof(string));

                if (editableCells.Any())
                {
                    wasMultiEdit = true;
                    foreach (var cell in editableCells)
                        Grid.SetCellValue(cell.RowHandle, cell.Column, e.Value);
                }
            }
            // Posting the combo box editor pushes the chosen value to the grid without waiting for
            // the editor to close.
            if (View.ActiveEditor is ComboBoxEdit)
                ((TableView)sender).PostEditor();
        }

        void View_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            // Only a change to the focused cell of the current row counts; value changes in other
            // cells are ignored here.
            if (e.Column == Grid.CurrentColumn && e.Row == Grid.CurrentItem)
            {
                CommandHelper.TryExecute(AfterEditCommand);
                RefreshGridIfNeeded();
            }
        }

        void View_FocusedRowHandleChanged(object sender, FocusedRowHandleChangedEventArgs e)
        {
            RefreshGridIfNeeded();
        }
        void RefreshGridIfNeeded()
        {
            if (wasMultiEdit)
            {
                wasMultiEdit = false;
                Grid.RefreshData();
            }
        }
    }
}
