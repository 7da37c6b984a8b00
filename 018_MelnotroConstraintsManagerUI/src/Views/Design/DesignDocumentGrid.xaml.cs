/*
 * Keeps a DevExpress grid of design constraints in step with its DesignDocumentViewModel. When the
 * data context changes, the view model's events are attached through WeakEventManager; unloading
 * detaches them along with the control's own handlers. Most handlers restore focus and selection
 * on RootGrid after the view model refreshes data, adds a constraint, navigates or changes a
 * linked rule. They do this through SelectCell or SelectCells, which focus the grid, select cells
 * and queue a focused-row refresh. Other handlers add Shift+wheel horizontal scrolling, make a
 * clicked column header current and block editing of most cells in empty or default rows.
 */
namespace Melnotro.ConstraintsManager.UI.Views.Design
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Threading;

    using Melnotro.ConstraintsManager.Abstractions.DataModel;
    using Melnotro.ConstraintsManager.UI.Models.Design;
    using Melnotro.ConstraintsManager.UI.Models.Events;
    using Melnotro.ConstraintsManager.UI.ViewModels.Design;

    using DevExpress.Xpf.Editors;
    using DevExpress.Xpf.Grid;

    public partial class DesignDocumentGrid
    {
        public DesignDocumentGrid()
        {
            this.InitializeComponent();
            // OnUnloaded removes both of these handlers, so after unloading, data-context changes
            // no longer subscribe to view-model events.
            this.DataContextChanged += this.DataContextChangedHandler;
            this.Unloaded += this.OnUnloaded;
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            this.Unloaded -= this.OnUnloaded;
            this.DataContextChanged -= this.DataContextChangedHandler;

            // Skipped when the data context is not a DesignDocumentViewModel, because the removal
            // calls need a source instance.
            if (this.ViewModel != null)
            {
                this.UnsubscribeViewModelEvents(this.ViewModel);
            }
        }

        /// <summary>
        /// Null whenever DataContext is null or of any other type.
        /// </summary>
        private DesignDocumentViewModel ViewModel => this.DataContext as DesignDocumentViewModel;

        private void DataContextChangedHandler(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Detaches the previous view model so it stops driving this grid.
            if (e.OldValue is DesignDocumentViewModel oldViewModel)
            {
                this.UnsubscribeViewModelEvents(oldViewModel);
            }

            if (this.ViewModel != null)
            {
                // Removing before adding leaves one registration of each handler, even if this
                // view model was already subscribed.
                this.UnsubscribeViewModelEvents(this.ViewModel);
                this.SubscribeViewModelEvents();
            }
        }

        private void UnsubscribeViewModelEvents(DesignDocumentViewModel viewModel)
        {
            // Weak subscriptions looked up by event name, so the view model does not keep this
            // control alive; this list must match the one in SubscribeViewModelEvents.
            WeakEventManager<DesignDocumentViewModel, RuleChangedEvengArg>.RemoveHandler(viewModel, nameof(this.ViewModel.RuleChanged), this.RuleChangedHandler);
            WeakEventManager<DesignDocumentViewModel, NavigationEventArgs>.RemoveHandler(viewModel, nameof(this.ViewModel.NavigateToConstraint), this.OnNavigateToConstraint);
            WeakEventManager<DesignDocumentViewModel, ShownDialogEventArgs>.RemoveHandler(viewModel, nameof(this.ViewModel.ShownDialog), this.ShownDialog);
            WeakEventManager<DesignDocumentViewModel, NavigationToRuleEventArgs>.RemoveHandler(viewModel, nameof(this.ViewModel.NavigateToRule), this.NavigateToRuleHandler);
            WeakEventManager<DesignDocumentViewModel, LinkedRuleChangedEventArgs>.RemoveHandler(viewModel, nameof(this.ViewModel.LinkedRuleChanged), this.OnLinkedRuleChanged);
            WeakEventManager<DesignDocumentViewModel, EventArgs>.RemoveHandler(viewModel, nameof(this.ViewModel.AddingConstraint), this.AddingConstraint);
            WeakEventManager<DesignDocumentViewModel, EventArgs>.RemoveHandler(viewModel, nameof(this.ViewModel.AddedConstraintExternal), this.AddedConstraintExternal);
            WeakEventManager<DesignDocumentViewModel, EventArgs>.RemoveHandler(viewModel, nameof(this.ViewModel.UnitSystemChanged), this.OnUnitSystemChanged);
            WeakEventManager<DesignDocumentViewModel, EventArgs>.RemoveHandler(viewModel, nameof(this.ViewModel.EndUpdateColumns), this.OnColumnsUpdated);
            WeakEventManager<DesignDocumentViewModel, EventArgs>.RemoveHandler(viewModel, nameof(this.ViewModel.RuleDefaultValuesChanged), this.OnRuleDefaultValuesChanged);
        }

        private void SubscribeViewModelEvents()
        {
            WeakEventManager<DesignDocumentViewModel, RuleChangedEvengArg>.AddHandler(this.ViewModel, nameof(this.ViewModel.RuleChanged), this.RuleChangedHandler);
            WeakEventManager<DesignDocumentViewModel, NavigationEventArgs>.AddHandler(this.ViewModel, nameof(this.ViewModel.NavigateToConstraint), this.OnNavigateToConstraint);
            WeakEventManager<DesignDocumentViewModel, ShownDialogEventArgs>.AddHandler(this.ViewModel, nameof(this.ViewModel.ShownDialog), this.ShownDialog);
            WeakEventManager<DesignDocumentViewModel, NavigationToRuleEventArgs>.AddHandler(this.ViewModel, nameof(this.ViewModel.NavigateToRule), this.NavigateToRuleHandler);
            WeakEventManager<DesignDocumentViewModel, LinkedRuleChangedEventArgs>.AddHandler(this.ViewModel, nameof(this.ViewModel.LinkedRuleChanged), this.OnLinkedRuleChanged);
            WeakEventManager<DesignDocumentViewModel, EventArgs>.AddHandler(this.ViewModel, nameof(this.ViewModel.AddingConstraint), this.AddingConstraint);
            WeakEventManager<DesignDocumentViewModel, EventArgs>.AddHandler(this.ViewModel, nameof(this.ViewModel.AddedConstraintExternal), this.AddedConstraintExternal);
            WeakEventManager<DesignDocumentViewModel, EventArgs>.AddHandler(this.ViewModel, nameof(this.ViewModel.UnitSystemChanged), this.OnUnitSystemChanged);
            WeakEventManager<DesignDocumentViewModel, EventArgs>.AddHandler(this.ViewModel, nameof(this.ViewModel.EndUpdateColumns), this.OnColumnsUpdated);
            WeakEventManager<DesignDocumentViewModel, EventArgs>.AddHandler(this.ViewModel, nameof(this.ViewModel.RuleDefaultValuesChanged), this.OnRuleDefaultValuesChanged);
        }

        private void AddedConstraintExternal(object sender, EventArgs e)
        {
            // Falls back to the column whose FieldName is "Name" when no column is current; this
            // can still be null if the grid has no such column.
            var column = this.RootGrid.CurrentColumn ?? this.RootGrid.Columns.FirstOrDefault(x => x.FieldName == "Name");
            var currentColumn = column;
            // The selection is read before UnselectAll clears it, and only the first selected row
            // is reselected. For example, selected handles 2 and 7 collapse to the cell at row 2.
            var handles = this.RootGrid.GetSelectedRowHandles();
            this.RootGrid.UnselectAll();

            if (handles != null && handles.Length > 0)
            {
                this.SelectCell((TableView)this.RootGrid.View, handles[0], currentColumn);
            }
        }

        private void OnRuleDefaultValuesChanged(object sender, EventArgs e)
        {
            this.RefreshGridData();
        }

        private void OnUnitSystemChanged(object sender, EventArgs e)
        {
            this.RefreshGridData();
        }

        /// <summary>
        /// Reloads grid data and then restores the selection by position. The column and first
        /// selected row handle are captured before the refresh and reapplied after it, so the same
        /// row index is selected even if a different object now sits there.
        /// </summary>
        private void RefreshGridData()
        {
            var column = this.RootGrid.CurrentColumn ?? this.RootGrid.Columns.FirstOrDefault(x => x.FieldName == "Name");
            var currentColumn = column;
            var handles = this.RootGrid.GetSelectedRowHandles();

            try
            {
                this.RootGrid.RefreshData();
            }
            catch (KeyNotFoundException e)
            {
                Trace.WriteLine(e.ToString());
            }

            this.RootGrid.UnselectAll();

            if (handles != null && handles.Length > 0)
            {
                this.SelectCell((TableView)this.RootGrid.View, handles[0], currentColumn);
            }
        }

        private void OnColumnsUpdated(object sender, EventArgs e)
        {
            // Invoke runs synchronously on the UI thread. Nothing happens without a current
            // Application, and views other than TableViewEx are left unchanged.
            Application.Current?.Dispatcher?.Invoke(
                () =>
                    {
                        if (this.RootGrid.View is Controls.Grids.TableViewEx view)
                        {
                            view.UpdateBandsPositions();
                        }
                    });
        }

        private void RuleChangedHandler(object sender, RuleChangedEvengArg e)
        {
            // Deferred with BeginInvoke, so the focused row is redrawn after the current
            // dispatcher work finishes.
            Dispatcher?.BeginInvoke(
                       (Action)(() =>
                           {
                            RootGrid.RefreshFocusedRow();
                           }));
        }

        private void ShownDialog(object sender, ShownDialogEventArgs e)
        {
            // Losing focus commits an edit only while no dialog is shown, so opening a dialog does
            // not commit the cell being edited.
            this.RootGrid.CommitEditingByLostFocus = !e.Shown;
            this.RootGrid.ChangeSelectionState(true);
        }

        private void OnNavigateToConstraint(object sender, NavigationEventArgs e)
        {
            // Does nothing unless the view is a TableView and a view model is present.
            if (this.RootGrid.View is TableView view && this.ViewModel != null)
            {
                // SameColumn keeps the current column; otherwise the "Name" column is used. Either
                // one may be null.
                var currentColumn = e.SameColumn ? this.RootGrid.CurrentColumn as GridColumn : this.RootGrid.Columns.FirstOrDefault(x => x.FieldName == "Name");
                this.RootGrid.UnselectAll();

                // A null Names means one target given by Name. Otherwise every name is looked up
                // and names without a visible row are skipped, so if none match, the grid is only
                // focused and nothing is selected.
                if (e.Names == null)
                {
                    var handle = this.TryFindRowHandle(e.Name, e.IsClass, e.ScopeType);
                    // int.MinValue is the not-found marker returned by TryFindRowHandle.
                    if (handle != int.MinValue)
                    {
                        this.SelectCell(view, handle, currentColumn);
                    }
                }
                else
                {
                    var handles = new List<int>();

                    foreach (var name in e.Names)
                    {
                        var handle = this.TryFindRowHandle(name, e.IsClass, e.ScopeType);
                        if (handle != int.MinValue)
                        {
                            handles.Add(handle);
                        }
                    }

                    this.SelectCells(view, handles, currentColumn);
                }
            }
        }

        /// <summary>
        /// Takes the first item matching the name and class flag, and also the scope group type
        /// when one is given, then maps it to a visible row. For example, a name present only with
        /// IsClass false yields int.MinValue when isClass is true.
        /// </summary>
        private int TryFindRowHandle(string name, bool isClass, ScopeGroupType? groupType)
        {
            var constraint = groupType != null ? this.ViewModel.Items.FirstOrDefault(x => x.Name == name && x.ScopeGroupData.GroupType == groupType && x.ConstraintsType.IsClass == isClass) : this.ViewModel.Items.FirstOrDefault(x => x.Name == name && x.ConstraintsType.IsClass == isClass);
            return this.FindRowHandleByRowObject(this.RootGrid, constraint);
        }

        private void NavigateToRuleHandler(object sender, NavigationToRuleEventArgs e)
        {
            // Keeps the selected row and changes only the column, to the one named by e.FieldName.
            var rowHandle = this.FindRowHandleByRowObject(this.RootGrid, this.RootGrid.SelectedItem);
            this.RootGrid.UnselectAll();
            this.SelectCell((TableView)this.RootGrid.View, rowHandle, this.RootGrid.Columns[e.FieldName]);
        }

        /// <summary>
        /// Linear scan that passes each index from 0 to VisibleRowCount minus one to GetRow and
        /// returns the first whose row is the same object reference. A null row, or one not found
        /// among them, gives int.MinValue.
        /// </summary>
        private int FindRowHandleByRowObject(GridControl grid, object row)
        {
            if (row == null)
            {
                return int.MinValue;
            }

            for (int i = 0; i < grid.VisibleRowCount; i++)
            {
                if (grid.GetRow(i) == row)
                {
                    return i;
                }
            }

            return int.MinValue;
        }

        private void OnLinkedRuleChanged(object sender, LinkedRuleChangedEventArgs args)
        {
            // Reselects the row holding args.Model in the current column and stops at the first
            // match; nothing changes if the model is in none of the visible rows.
            if (this.RootGrid.View is TableView view)
            {
                for (int i = 0; i < this.RootGrid.VisibleRowCount; i++)
                {
                    if (this.RootGrid.GetRow(i) == args.Model)
                    {
                        var currentColumn = this.RootGrid.CurrentColumn;
                        this.RootGrid.UnselectAll();
                        this.SelectCell(view, i, currentColumn);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// The grid is focused before selecting. CurrentColumn is set after SelectCell so the
        /// focused cell lands in the requested column, and the focused row is redrawn later through
        /// the dispatcher.
        /// </summary>
        private void SelectCell(TableView tableView, int rowHandle, ColumnBase currentColumn)
        {
            this.RootGrid.Focus();
            tableView.SelectCell(rowHandle, currentColumn as GridColumn);
            this.RootGrid.CurrentColumn = currentColumn;
            Dispatcher?.BeginInvoke((Action)(() =>
            {
                this.RootGrid.RefreshFocusedRow();
            }));
        }

        /// <summary>
        /// Same steps as SelectCell, but selects one cell per row handle, all in the same column;
        /// an empty list selects nothing.
        /// </summary>
        private void SelectCells(TableView tableView, IList<int> rowHandles, ColumnBase currentColumn)
        {
            this.RootGrid.Focus();

            foreach (var rowHandle in rowHandles)
            {
                tableView.SelectCell(rowHandle, currentColumn as GridColumn);
            }

            this.RootGrid.CurrentColumn = currentColumn;

            Dispatcher?.BeginInvoke(
                       (Action)(() =>
                           {
                            RootGrid.RefreshFocusedRow();
                           }));
        }

        private void OnSelectedItemChanged(object sender, SelectedItemChangedEventArgs e)
        {
            // Keeps the grid's current item in step with its selected item.
            this.RootGrid.CurrentItem = this.RootGrid.SelectedItem;
        }

        private void OnGridPreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Shift plus wheel scrolls horizontally, one line step per unit of delta: a positive
            // delta moves left and a negative one moves right. For example, a delta of 120 makes
            // 120 LineLeft calls.
            if ((Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift)
            {
                var scroll = (((sender as Controls.Grids.GridControlEx)?.View)?.ScrollContentPresenter)?.TemplatedParent as ScrollViewer;
                if (scroll != null)
                {
                    Action scrollAction = e.Delta > 0 ? (Action)scroll.LineLeft : scroll.LineRight;
                    for (int i = 0; i < Math.Abs(e.Delta); i++)
                    {
                        scrollAction();
                    }
                }

                // Marked handled even when no scroll viewer was found, so Shift+wheel never
                // scrolls vertically here.
                e.Handled = true;
            }
        }

        private void AddingConstraint(object sender, EventArgs e)
        {
            // Moves to the "Name" column, then opens its editor at Render priority, after queued
            // work of higher priority such as data binding; a combo-box editor also gets its popup
            // opened.
            this.RootGrid.CurrentColumn = this.RootGrid.Columns.GetColumnByFieldName("Name");
            this.Dispatcher.BeginInvoke(new Action(this.ShowEditor), DispatcherPriority.Render, null);
        }

        private void ShowEditor()
        {
            this.RootGrid.View.ShowEditor();
            (this.RootGrid.View.ActiveEditor as ComboBoxEdit)?.ShowPopup();
        }

        private void TableViewPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (!(sender is TableView view))
            {
                return;
            }

            var hitInfo = view.CalcHitInfo(e.OriginalSource as DependencyObject);

            // A left-button press on a column header only makes that column current, and marking
            // it handled keeps the press from going further.
            if (hitInfo.HitTest == TableViewHitTest.Column && e.LeftButton == MouseButtonState.Pressed)
            {
                view.Grid.CurrentColumn = hitInfo.Column;
                e.Handled = true;
            }
        }

        private void OnShowingEditor(object sender, ShowingEditorEventArgs e)
        {
            // Empty and default rows can be edited only in columns whose Tag text is "Name" or
            // "ConstraintSet", ignoring case. Any other column, including one with no Tag, has its
            // editor cancelled.
            if ((e.Row is EmptyDesignConstraintModel || e.Row is DefaultDesignConstraintModel) && (!string.Equals(e.Column?.Tag?.ToString(), "Name", StringComparison.OrdinalIgnoreCase) && !string.Equals(e.Column?.Tag?.ToString(), "ConstraintSet", StringComparison.OrdinalIgnoreCase)))
            {
                e.Cancel = true;
            }
        }
    }
}
