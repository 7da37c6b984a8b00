/*
 * Code-behind for the advanced constraints grid (RootGrid). It binds copy and paste, hooks the
 * view model's events through weak handlers, and mirrors view-model changes into the DevExpress
 * grid: batched data and column updates, refreshes, selection and focus. A dropped row either
 * reorders priorities or asks the view model to convert rows between managed and unmanaged kinds,
 * as decided by IsConversionRequired. View-model handlers are attached whenever DataContext
 * changes and removed on Unload, along with the query hosts and their behaviors. Rule-class group
 * expanders save their expanded state to ViewStates and restore it from there, but saving starts
 * only after their Loaded handler has marked them.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Melnotro.Controls.Wpf;
using Melnotro.Controls.Wpf.Dialogs;
using Melnotro.ConstraintsManager.Infrastructure.ViewModels;
using Melnotro.ConstraintsManager.UI.Models;
using Melnotro.ConstraintsManager.UI.Models.Advanced;
using Melnotro.ConstraintsManager.UI.Models.Events;
using Melnotro.ConstraintsManager.UI.Models.Presenters;
using Melnotro.ConstraintsManager.UI.Properties;
using Melnotro.ConstraintsManager.UI.ViewModels.Advanced;
using Melnotro.ConstraintsManager.UI.Views.Controls;
using Melnotro.ConstraintsManager.UI.Views.Controls.ExpressionQueryFrame;
using Melnotro.ConstraintsManager.UI.Views.Controls.Grids;
using Melnotro.ConstraintsManager.UI.Views.Controls.HighlightExpressionBoxes;
using DevExpress.Mvvm.UI;
using DevExpress.Mvvm.UI.Interactivity;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.DragDrop;
using DevExpress.Xpf.Grid.Native;

namespace Melnotro.ConstraintsManager.UI.Views.Advanced
{
    public partial class AdvancedDocumentView
    {
        /// <summary>
        /// Result of classifying a drop. None means a plain reorder, and the two From values make
        /// OnDropped ask the view model to convert the dragged rows. Denied covers an empty drag or
        /// a target that is not a constraint row, and shows a message instead.
        /// </summary>
        private enum ConversionDirection
        {
            None,
            FromBasicToAdvanced,
            FromAdvancedToBasic,
            Denied
        }

        /// <summary>
        /// Group row that OnEndUpdateData expands again after each data update ends, but only while
        /// the grid still counts it as a valid handle; the field starts at -1.
        /// </summary>
        private int groupRowHandle = -1;

        public AdvancedDocumentView()
        {
            InitializeComponent();
            // Copy and Paste are bound on RootGrid, so the CanCopy and CanPaste checks decide
            // whether these routed commands run while focus is inside the grid.
            RootGrid.CommandBindings.Add(new CommandBinding(ApplicationCommands.Copy, OnCopy, CanCopy));
            RootGrid.CommandBindings.Add(new CommandBinding(ApplicationCommands.Paste, OnPaste, CanPaste));
            // View-model events are attached per DataContext, so a replaced view model is detached
            // before the new one is attached.
            DataContextChanged += DataContextChangedHandler;
            Unloaded += OnUnloaded;
            Loaded += OnControlLoaded;
        }

        private AdvancedDocumentViewModel ViewModel => DataContext as AdvancedDocumentViewModel;

        /// <summary>
        /// This handler runs once because it unhooks itself. It then waits for the first
        /// ContentRendered of the hosting presentation source, so the help widget is shown only
        /// after content is drawn. If the view has no presentation source yet, the help widget
        /// check is skipped.
        /// </summary>
        private void OnControlLoaded(object sender, RoutedEventArgs e)
        {
            Loaded -= OnControlLoaded;
            var source = PresentationSource.FromVisual((Visual)sender);
            if (source != null)
            {
                source.ContentRendered += OnContentRendered;
            }
        }

        private void RuleClassGroupCollapsed(object sender, RoutedEventArgs e)
        {
            this.SaveRuleClassViewState(sender);
        }

        private void RuleClassGroupExpanded(object sender, RoutedEventArgs e)
        {
            this.SaveRuleClassViewState(sender);
        }

        /// <summary>
        /// Shared by the collapse and expand handlers. The Tag check ignores toggles that happen
        /// before RuleClassExpanderLoaded sets Tag to true, so early expander changes are not
        /// written to ViewStates. The group's CollectionViewGroup name is the key used there.
        /// </summary>
        private void SaveRuleClassViewState(object sender)
        {
            var expander = (Melnotro.Controls.Wpf.Expander)sender;
            if (!Equals(expander.Tag, true))
            {
                return;
            }

            var name = ((CollectionViewGroup)expander.DataContext).Name.ToString();
            this.ViewModel.ViewStates.SetExpandedRuleClassGroupState(name, expander.IsExpanded);
        }

        /// <summary>
        /// Also one-shot: it unsubscribes before acting, so later renders never show the widget
        /// again. ViewModel is dereferenced without a null check, so it must be set by the time the
        /// first content renders.
        /// </summary>
        private void OnContentRendered(object sender, EventArgs e)
        {
            var source = (PresentationSource)sender;
            source.ContentRendered -= OnContentRendered;

            if (ViewModel.HelpWidgetService.CurrentWidgetStep == ConstraintsViewType.Advanced)
            {
                ViewModel.HelpWidgetService.ShowHelpWidget();
            }
        }

        /// <summary>
        /// Teardown removes this handler, unloads both query frame hosts, stops watching
        /// DataContext, detaches every behavior attached to the hosts and drops the weak view-model
        /// handlers. OnControlLoaded has already unhooked itself, so a later Loaded event rewires
        /// nothing.
        /// </summary>
        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            Unloaded -= OnUnloaded;

            FromQueryHost.Unload();
            ToQueryHost.Unload();
            DataContextChanged -= DataContextChangedHandler;

            foreach (var behavior in Interaction.GetBehaviors(FromQueryHost))
            {
                behavior.Detach();
            }

            foreach (var behavior in Interaction.GetBehaviors(ToQueryHost))
            {
                behavior.Detach();
            }

            if (ViewModel != null)
            {
                UnsubscribeViewModelEvents(ViewModel);
            }
        }

        /// <summary>
        /// Removes the same ten handlers that SubscribeViewModelEvents adds, matching each event by
        /// its nameof name. Every handler added there needs a matching line here.
        /// </summary>
        private void UnsubscribeViewModelEvents(AdvancedDocumentViewModel viewModel)
        {
            WeakEventManager<AdvancedDocumentViewModel, EventArgs>.RemoveHandler(viewModel, nameof(ViewModel.BeginUpdateColumns), BeginUpdateColumnsHandler);
            WeakEventManager<AdvancedDocumentViewModel, EventArgs>.RemoveHandler(viewModel, nameof(ViewModel.EndUpdateColumns), EndUpdateColumnsHandler);

            WeakEventManager<AdvancedDocumentViewModel, EventArgs>.RemoveHandler(viewModel, nameof(ViewModel.UnitSystemChanged), OnUnitSystemChanged);
            WeakEventManager<AdvancedDocumentViewModel, EventArgs>.RemoveHandler(viewModel, nameof(ViewModel.BeginUpdateData), OnBeginUpdateData);
            WeakEventManager<AdvancedDocumentViewModel, EventArgs>.RemoveHandler(viewModel, nameof(ViewModel.EndUpdateData), OnEndUpdateData);
            WeakEventManager<AdvancedDocumentViewModel, EventArgs>.RemoveHandler(viewModel, nameof(ViewModel.SearchStringChanged), OnSearchChanged);

            WeakEventManager<AdvancedDocumentViewModel, ConstraintAddedEventArgs>.RemoveHandler(viewModel, nameof(ViewModel.ConstraintAdded), ConstraintAddedHandler);
            WeakEventManager<AdvancedDocumentViewModel, CurrentModelChangedEventArgs>.RemoveHandler(viewModel, nameof(ViewModel.CurrentItemChanged), CurrentItemChanged);
            WeakEventManager<AdvancedDocumentViewModel, ConstraintsConvertedEventArgs>.RemoveHandler(viewModel, nameof(ViewModel.ConstraintsConverted), OnConstraintConverted);
            WeakEventManager<AdvancedDocumentViewModel, RulesDataPropertiesChangedEventArgs>.RemoveHandler(viewModel, nameof(ViewModel.RuleDataPropertiesChanged), RuleDataChangedHandler);
        }

        /// <summary>
        /// Weak handlers mean the view model's events do not keep this view alive. Each AddHandler
        /// here must pair with a RemoveHandler in UnsubscribeViewModelEvents.
        /// </summary>
        private void SubscribeViewModelEvents()
        {
            WeakEventManager<AdvancedDocumentViewModel, EventArgs>.AddHandler(ViewModel, nameof(ViewModel.BeginUpdateColumns), BeginUpdateColumnsHandler);
            WeakEventManager<AdvancedDocumentViewModel, EventArgs>.AddHandler(ViewModel, nameof(ViewModel.EndUpdateColumns), EndUpdateColumnsHandler);
            WeakEventManager<AdvancedDocumentViewModel, EventArgs>.AddHandler(ViewModel, nameof(ViewModel.UnitSystemChanged), OnUnitSystemChanged);
            WeakEventManager<AdvancedDocumentViewModel, EventArgs>.AddHandler(ViewModel, nameof(ViewModel.BeginUpdateData), OnBeginUpdateData);
            WeakEventManager<AdvancedDocumentViewModel, EventArgs>.AddHandler(ViewModel, nameof(ViewModel.EndUpdateData), OnEndUpdateData);
            WeakEventManager<AdvancedDocumentViewModel, EventArgs>.AddHandler(ViewModel, nameof(ViewModel.SearchStringChanged), OnSearchChanged);

            WeakEventManager<AdvancedDocumentViewModel, ConstraintAddedEventArgs>.AddHandler(ViewModel, nameof(ViewModel.ConstraintAdded), ConstraintAddedHandler);
            WeakEventManager<AdvancedDocumentViewModel, CurrentModelChangedEventArgs>.AddHandler(ViewModel, nameof(ViewModel.CurrentItemChanged), CurrentItemChanged);
            WeakEventManager<AdvancedDocumentViewModel, ConstraintsConvertedEventArgs>.AddHandler(ViewModel, nameof(ViewModel.ConstraintsConverted), OnConstraintConverted);
            WeakEventManager<AdvancedDocumentViewModel, RulesDataPropertiesChangedEventArgs>.AddHandler(ViewModel, nameof(ViewModel.RuleDataPropertiesChanged), RuleDataChangedHandler);
        }

        /// <summary>
        /// Detaches the old view model, then removes and re-adds the new one's handlers, so a view
        /// model set more than once never holds two copies of a handler.
        /// </summary>
        private void DataContextChangedHandler(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is AdvancedDocumentViewModel oldViewModel)
            {
                UnsubscribeViewModelEvents(oldViewModel);
            }

            if (ViewModel != null)
            {
                UnsubscribeViewModelEvents(ViewModel);
                SubscribeViewModelEvents();
            }
        }

        /// <summary>
        /// Adds to the current selection every visible row whose model's Source equals one of the
        /// converted constraints; the existing selection is not cleared first. Rows whose object is
        /// not an AdvancedConstraintModel are skipped. The scan runs over all visible rows for each
        /// converted item, so three items over 100 rows means 300 GetRow calls.
        /// </summary>
        private void OnConstraintConverted(object sender, ConstraintsConvertedEventArgs args)
        {
            if (args == null)
            {
                return;
            }

            var rowsToSelect = new List<int>();
            foreach (var item in args.ConvertedConstraints)
            {
                for (int i = 0; i < RootGrid.VisibleRowCount; i++)
                {
                    if (!(RootGrid.GetRow(i) is AdvancedConstraintModel model))
                    {
                        continue;
                    }

                    if (Equals(model.Source, item))
                    {
                        rowsToSelect.Add(i);
                    }
                }
            }

            foreach (var rowHanld in rowsToSelect)
            {
                RootGrid.SelectItem(rowHanld);
            }
        }

        /// <summary>
        /// Moves focus, and a single selected cell in the current column, to the row holding
        /// args.Model. If that model is not visible, FindRowHandleByRowObject returns int.MinValue
        /// and that value becomes the focused handle.
        /// </summary>
        private void CurrentItemChanged(object sender, CurrentModelChangedEventArgs args)
        {
            if (RootGrid.View is TableView view)
            {
                var handle = FindRowHandleByRowObject(RootGrid, args.Model);
                RootGrid.UnselectAll();
                view.FocusedRowHandle = handle;
                view.SelectCell(handle, RootGrid.CurrentColumn as GridColumn);
            }
        }

        /// <summary>
        /// A search change leaves the item list unchanged, so refreshing the data re-runs
        /// OnCustomRowFilter against the new search string.
        /// </summary>
        private void OnSearchChanged(object sender, EventArgs e)
        {
            RootGrid.RefreshData();
        }

        /// <summary>
        /// Closes the batch opened by OnBeginUpdateData, so the two events must arrive in pairs for
        /// the grid to resume updating. It then expands the group row in groupRowHandle again if
        /// that handle is still valid.
        /// </summary>
        private void OnEndUpdateData(object sender, EventArgs e)
        {
            RootGrid.EndDataUpdate();
            if (RootGrid.IsValidRowHandle(groupRowHandle))
            {
                RootGrid.ExpandGroupRow(groupRowHandle);
            }
        }

        private void OnBeginUpdateData(object sender, EventArgs e)
        {
            RootGrid.BeginDataUpdate();
        }

        /// <summary>
        /// Refreshes the grid so cell values are shown again after the unit system changes.
        /// </summary>
        private void OnUnitSystemChanged(object sender, EventArgs e)
        {
            RootGrid.RefreshData();
        }

        /// <summary>
        /// Ends the column batch. If EndUpdate moved the current column, the first selected row
        /// gets a single selected cell in the new current column. When any columns exist, grouping
        /// is cleared and rebuilt on the first column alone, at group index 0, so grouping by any
        /// other column is dropped.
        /// </summary>
        private void EndUpdateColumnsHandler(object sender, EventArgs e)
        {
            var currentColumn = RootGrid.CurrentColumn;

            RootGrid.Columns.EndUpdate();

            if (!ReferenceEquals(currentColumn, RootGrid.CurrentColumn))
            {
                if (RootGrid.View is TableView view)
                {
                    var selectedRows = RootGrid.GetSelectedRowHandles();
                    if (selectedRows.Length > 0)
                    {
                        RootGrid.UnselectAll();
                        view.SelectCell(selectedRows[0], RootGrid.CurrentColumn as GridColumn);
                    }
                }
            }

            if (RootGrid.Columns.Count <= 0)
            {
                return;
            }

            RootGrid.ClearGrouping();
            var firstDefaultGroup = RootGrid.Columns.FirstOrDefault();
            if (firstDefaultGroup != null)
            {
                RootGrid.GroupBy(firstDefaultGroup);
                firstDefaultGroup.GroupIndex = 0;
            }
        }

        /// <summary>
        /// Paired with EndUpdateColumnsHandler, so column changes made between the two events are
        /// applied together.
        /// </summary>
        private void BeginUpdateColumnsHandler(object sender, EventArgs e)
        {
            RootGrid.Columns.BeginUpdate();
        }

        /// <summary>
        /// The refresh is queued on the dispatcher, so it runs on the UI thread after the current
        /// handling finishes. Only the focused row is refreshed, whatever rows the arguments name.
        /// </summary>
        private void RuleDataChangedHandler(object sender, RulesDataPropertiesChangedEventArgs args)
        {
            Dispatcher?.BeginInvoke(
                new Action(() =>
                {
                    RootGrid.RefreshFocusedRow();
                }));
        }

        /// <summary>
        /// Shift plus the mouse wheel scrolls sideways. The ScrollViewer is the templated parent of
        /// the view's ScrollContentPresenter. One LineLeft or LineRight call is made per unit of
        /// Delta, so a Delta of 120 gives 120 steps; a positive Delta scrolls left. The event is
        /// marked handled whenever Shift is down, even when no ScrollViewer was found, so Shift
        /// never scrolls vertically.
        /// </summary>
        private void OnGridPreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            if ((Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift)
            {
                var scrollViewer = (System.Windows.Controls.ScrollViewer)(sender as GridControlEx)?.View?.ScrollContentPresenter?.TemplatedParent;
                if (scrollViewer != null)
                {
                    // The direction is chosen once before the loop. The new Action on the other
                    // branch gives the conditional a type that the LineLeft method group converts
                    // to.
                    var scrollDirectionAction = e.Delta > 0 ? scrollViewer.LineLeft : new Action(scrollViewer.LineRight);
                    for (var i = 0; i < Math.Abs(e.Delta); i++)
                    {
                        scrollDirectionAction();
                    }
                }

                e.Handled = true;
            }
        }

        /// <summary>
        /// Handles a finished row drop. The cursor is reset and the search string is cleared so the
        /// grid holds all rows. The drop is then a conversion, a denied move with a dialog, or a
        /// reorder.
        /// </summary>
        private void OnDropped(object sender, GridDroppedEventArgs e)
        {
            Cursor = Cursors.Arrow;

            // Only a view model exposing AdvancedConstraintModel items takes part; otherwise the
            // drop just resets the cursor.
            if ((DataContext is IItemsViewModel<AdvancedConstraintModel>) == false)
            {
                return;
            }
            RootGrid.UnselectAll();

            var tempSearchString = ViewModel.SearchString;
            ViewModel.SearchString = null;

            if (this.IsConversionRequired(e.DraggedRows, e.TargetRow, out var direction))
            {
                switch (direction)
                {
                    case ConversionDirection.FromBasicToAdvanced:
                        // The second argument is true when the drop target has a non-negative row
                        // handle.
                        ViewModel.ConvertToAdvancedRules(
                            e.DraggedRows.OfType<AdvancedConstraintModel>().ToArray(),
                            e.TargetRowHandle >= 0);
                        break;
                    case ConversionDirection.FromAdvancedToBasic:
                        var converted =
                            ViewModel.ConvertToBasicRules(
                                e.DraggedRows.OfType<AdvancedConstraintModel>().ToArray());
                        // When the view model reports that no conversion took place, every group
                        // is expanded again.
                        if (!converted)
                        {
                            RootGrid.ExpandAllGroups();
                        }

                        break;
                }
            }
            else if (direction == ConversionDirection.Denied)
            {
                Melnotro.Controls.Wpf.Dialogs.MessageBox.Show(
                    Properties.Resources.AdvancedEditor_RuleMigration_Title,
                    Properties.Resources.AdvancedEditor_RuleMigration_Message,
                    DialogButtons.OK,
                    MessageBoxImage.Hand,
                    DialogButtons.OK);
            }
            else
            {
                // For a reorder, priorities come from visible order: each non-empty constraint at
                // row i gets i + 1. If the empty rule sits at row 1, rows 0 and 2 get 1 and 3, so
                // the gap stays in the numbering.
                var managedElements = new List<Tuple<AdvancedConstraintModel, uint>>();
                var count = RootGrid.VisibleRowCount;
                for (int i = 0; i < count; i++)
                {
                    var model = RootGrid.GetRow(i);
                    if (IsEmptyRule(model))
                    {
                        continue;
                    }

                    if (model is AdvancedConstraintModel managedElement)
                    {
                        managedElements.Add(Tuple.Create(managedElement, Convert.ToUInt32(i) + 1));
                    }
                }

                // The search string saved at the start is restored after the new priorities are
                // handed to the view model.
                ViewModel.ReassignPriorities(managedElements);
                ViewModel.SearchString = tempSearchString;
            }
        }

        /// <summary>
        /// Classifies a drag. A null or empty drag, or a target that is not an
        /// AdvancedConstraintModel, gives Denied and false. Otherwise the first matching test wins,
        /// and both conversions return true: any managed dragged row onto an unmanaged target gives
        /// FromBasicToAdvanced, and any unmanaged row onto a managed target gives
        /// FromAdvancedToBasic. Same-kind drops give None and false, which OnDropped treats as a
        /// reorder. One managed and one unmanaged row dropped on an unmanaged target give
        /// FromBasicToAdvanced, since that test runs first.
        /// </summary>
        private bool IsConversionRequired(IList draggedRows, object targetRow, out ConversionDirection direction)
        {
            if (draggedRows == null || draggedRows.Count == 0)
            {
                direction = ConversionDirection.Denied;
                return false;
            }

            if ((targetRow is AdvancedConstraintModel) == false)
            {
                direction = ConversionDirection.Denied;
                return false;
            }

            var target = (AdvancedConstraintModel)targetRow;
            var source = draggedRows.OfType<AdvancedConstraintModel>().ToArray();
            if (source.Any(x => x.IsManaged) && target.IsManaged == false)
            {
                direction = ConversionDirection.FromBasicToAdvanced;
                return true;
            }

            if (source.Any(x => x.IsManaged == false) && target.IsManaged)
            {
                direction = ConversionDirection.FromAdvancedToBasic;
                return true;
            }

            direction = ConversionDirection.None;
            return false;
        }

        /// <summary>
        /// Refuses to drag the empty rule or a managed row whose source scope group is the default
        /// one. Other drags show the ScrollNS cursor, which OnDropped and OnDragLeave set back to
        /// Arrow.
        /// </summary>
        private void OnDragStart(object sender, GridStartDragEventArgs e)
        {
            if (e.Row is ManagedAdvancedConstraintModel x
                && x.Source?.ScopeGroup?.IsDefault == true)
            {
                Cursor = Cursors.Arrow;
                e.CanDrag = false;
                return;
            }

            if (IsEmptyRule(e.Row))
            {
                Cursor = Cursors.Arrow;
                e.CanDrag = false;
                return;
            }

            Cursor = Cursors.ScrollNS;
        }

        /// <summary>
        /// Copy is offered only when the selected item is not the empty rule and the focused cell
        /// has a non-null value; OnCopy's ToString fallback depends on that.
        /// </summary>
        private void CanCopy(object sender, CanExecuteRoutedEventArgs e)
        {
            if (IsEmptyRule(RootGrid.SelectedItem))
            {
                e.CanExecute = false;
            }
            else
            {
                e.CanExecute = RootGrid.GetFocusedValue() != null;
            }

            e.Handled = true;
        }

        /// <summary>
        /// Copies text in one of three forms. A non-empty string value is copied as it is. A scope
        /// expression is copied as "Expression|" plus its name when named, otherwise as its raw
        /// expression text. Anything else goes through ToString, so an empty string reaches that
        /// branch and is copied as empty. GetExpressionByName strips the same prefix on paste.
        /// </summary>
        private void OnCopy(object sender, ExecutedRoutedEventArgs e)
        {
            var focused = RootGrid.GetFocusedValue();
            var focusedString = focused as string;
            var textValue = focusedString;
            if (focusedString != null && string.IsNullOrEmpty(textValue) == false)
            {
                Clipboard.SetDataObject(textValue);
            }
            else if (focused is AdvancedScopeExpressionModel expression)
            {
                Clipboard.SetDataObject(expression.IsNamedExpression
                    ? "Expression|" + expression.Name
                    : expression.Expression);
            }
            else
            {
                Clipboard.SetDataObject(focused.ToString());
            }

            e.Handled = true;
        }

        /// <summary>
        /// Paste is refused for the empty rule and for a FromScope cell when the clipboard text
        /// names a context-dependent expression. It is also refused when the focused value is null
        /// or a DisplayValue, or the current column is missing or read-only.
        /// </summary>
        private void CanPaste(object sender, CanExecuteRoutedEventArgs e)
        {
            var editableModel = RootGrid.SelectedItem;
            if (IsEmptyRule(editableModel))
            {
                e.CanExecute = false;
                e.Handled = true;
                return;
            }
            var focusedValue = RootGrid.GetFocusedValue();
            var text = Clipboard.GetText();
            var currentColumn = RootGrid.CurrentColumn;
            if (!string.IsNullOrEmpty(text) && currentColumn != null && currentColumn.FieldName == "FromScope")
            {
                // Check for context dependent expressions
                var dependentExpression = this.GetExpressionByName(text);

                // This check applies to the FromScope column only; ToScope pastes are not tested
                // for context dependence here.
                if (dependentExpression != null && dependentExpression.IsContextDependent)
                {
                    e.CanExecute = false;
                    e.Handled = true;
                    return;
                }
            }

            if (focusedValue == null || focusedValue is DisplayValue ||
                RootGrid.CurrentColumn == null || RootGrid.CurrentColumn.ReadOnly)
            {
                e.CanExecute = false;
            }
            else
            {
                e.CanExecute = true;
            }

            e.Handled = true;
        }

        /// <summary>
        /// Applies clipboard text according to the current column. For Name, the text goes into the
        /// first selected row and the editor is then validated. For FromScope and ToScope, a custom
        /// scope is looked up by name and set on the constraint when found; the view model's scopes
        /// are updated either way. Pastes into other columns do nothing.
        /// </summary>
        private void OnPaste(object sender, ExecutedRoutedEventArgs e)
        {
            var text = Clipboard.GetText();
            if (string.IsNullOrEmpty(text))
            {
                return;
            }

            if (IsEmptyRule(RootGrid.CurrentItem))
            {
                return;
            }

            if (RootGrid.CurrentItem is AdvancedConstraintModel constraint)
            {
                var currentColumn = RootGrid.CurrentColumn;
                // CurrentColumn is used without a null check; CanPaste refuses the command when it
                // is null.
                switch (currentColumn.FieldName)
                {
                    case "Name":
                        {
                            var selectedRowHandles = RootGrid.GetSelectedRowHandles();
                            if (selectedRowHandles != null && selectedRowHandles.Length > 0)
                            {
                                RootGrid.SetCellValue(selectedRowHandles[0], currentColumn as GridColumn, text);
                            }
                            RootGrid.View.ValidateEditor();
                        }
                        break;
                    case "FromScope":
                        {
                            var customExpressionModel = GetExpressionByName(text);
                            if (customExpressionModel != null)
                            {
                                constraint.SetFromScope(customExpressionModel);
                            }
                            ViewModel?.UpdateScopes();
                            break;
                        }

                    case "ToScope":
                        {
                            var customExpressionModel = GetExpressionByName(text);
                            if (customExpressionModel != null)
                            {
                                constraint.SetToScope(customExpressionModel);
                            }
                            ViewModel?.UpdateScopes();
                            break;
                        }
                }

            }
        }

        /// <summary>
        /// Removes every "Expression|" occurrence, then returns the first available custom scope
        /// with exactly that name. It returns null when no scope matches or there is no view model.
        /// Both "Expression|Walls" and "Walls" find the scope named Walls. Callers pass only
        /// non-empty text.
        /// </summary>
        private AdvancedScopeExpressionModel GetExpressionByName(string fullName)
        {
            if (ViewModel != null)
            {
                var name = fullName.Replace("Expression|", string.Empty);
                return ViewModel.AvailableCustomScopes.FirstOrDefault(x => x.Name == name);
            }

            return null;
        }

        /// <summary>
        /// Checks the Name column only and skips the empty rule. An empty or whitespace name fails,
        /// and so does a name equal, case-sensitively, to that of any item other than the edited
        /// row. When both checks fail, the uniqueness message replaces the empty-name one.
        /// </summary>
        private void OnValidateCell(object sender, GridCellValidationEventArgs e)
        {
            if (IsEmptyRule(e.Row))
            {
                return;
            }
            if (e.Column.FieldName == "Name")
            {
                if (string.IsNullOrWhiteSpace(e.Value?.ToString()))
                {
                    e.ErrorContent = "Name can not be empty";
                    e.IsValid = false;
                    e.Handled = false;
                }

                if (ViewModel.Items.Where(x => Equals(x, e.Row) == false)
                    .Any(x => x.Name == e.Value?.ToString()))
                {
                    e.ErrorContent = "Name must be unique";
                    e.IsValid = false;
                    e.Handled = false;
                }
            }
        }

        /// <summary>
        /// A Name edit is committed as soon as its editor closes, so the value is applied without
        /// leaving the row.
        /// </summary>
        private void OnHiddenEditor(object sender, EditorEventArgs e)
        {
            if (e.Column.FieldName != "Name")
            {
                return;
            }

            RootGrid.View.CommitEditing();
        }

        /// <summary>
        /// When one host reports PcbFrameFocused, the other host's focus state is reset, so the two
        /// hosts do not both stay focused through this handler.
        /// </summary>
        private void OnPcbFrameFocusChanged(object sender, RoutedEventArgs e)
        {
            if (sender is ExpressionQueryFrameHost UpdatedFrame && UpdatedFrame.PcbFrameFocused)
            {
                if (Equals(sender, FromQueryHost))
                {
                    ToQueryHost.ResetFocusState();
                }
                else
                {
                    FromQueryHost.ResetFocusState();
                }
            }
        }

        /// <summary>
        /// Two separate rules. A drop onto a managed row is refused when every dragged row is
        /// managed. While the selected item or the target is the empty rule, drops before or after
        /// that row are refused, and other drop positions are left to the grid.
        /// </summary>
        private void OnDragOver(object sender, GridDragOverEventArgs e)
        {
            if (e.DraggedRows != null && e.DraggedRows.Count > 0 && e.TargetRow is ManagedAdvancedConstraintModel)
            {
                if (e.DraggedRows.OfType<AdvancedConstraintModel>().All(x => x.IsManaged))
                {
                    e.AllowDrop = false;
                    e.Handled = true;
                }
            }

            if (IsEmptyRule(RootGrid.SelectedItem) || IsEmptyRule(e.TargetRow))
            {
                if (e.DropTargetType == DropTargetType.BeforeTargetRow ||
                    e.DropTargetType == DropTargetType.AfterTargetRow)
                {
                    e.AllowDrop = false;
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Managed rows are read-only in the grid because their cell editors never open.
        /// </summary>
        private void OnShowingEditor(object sender, ShowingEditorEventArgs e)
        {
            if (e.Row is ManagedAdvancedConstraintModel)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// The empty placeholder row is excluded from copy, paste, dragging, validation and
        /// priority numbering.
        /// </summary>
        private bool IsEmptyRule(object model)
        {
            return model is EmptyAdvancedConstraintModel;
        }

        private void OnDragLeave(object sender, DragLeaveEventArgs e)
        {
            Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// After a constraint is added, focus, selection and a single selected cell move to the
        /// view model's current item in the Name column. When e.ShowEditor is set, opening the
        /// editor is queued at Loaded priority so the new row is laid out first.
        /// </summary>
        private void ConstraintAddedHandler(object sender, ConstraintAddedEventArgs e)
        {
            RootGrid.CurrentColumn = RootGrid.Columns.GetColumnByFieldName("Name");
            if (RootGrid.View is TableView view)
            {
                var handle = FindRowHandleByRowObject(RootGrid, ViewModel?.CurrentItem);
                RootGrid.UnselectAll();
                view.FocusedRowHandle = handle;
                RootGrid.SelectItem(handle);
                view?.SelectCell(handle, RootGrid.CurrentColumn as GridColumn);
            }

            if (e.ShowEditor)
            {
                Dispatcher?.BeginInvoke(new Action(ShowEditor), DispatcherPriority.Loaded);
            }
        }
        
        /// <summary>
        /// Relies on CurrentColumn being the Name column, as set by ConstraintAddedHandler.
        /// </summary>
        private void ShowEditor()
        {
            RootGrid.CurrentColumn.Focus();
            RootGrid.View.ShowEditor(true);
        }

        /// <summary>
        /// Searches visible row handles 0 to VisibleRowCount - 1 by reference identity. It returns
        /// int.MinValue for a null row or no match, and callers pass that value straight to the
        /// grid as the focused handle.
        /// </summary>
        private int FindRowHandleByRowObject(GridControl grid, object row)
        {
            if (row == null)
            {
                return int.MinValue;
            }

            for (int i = 0; i < grid.VisibleRowCount; i++)
            {
                if (ReferenceEquals(grid.GetRow(i), row))
                {
                    return i;
                }
            }

            return int.MinValue;
        }

        /// <summary>
        /// While a cell editor is active and the key came from a HighlightExpressionBox, Left and
        /// Right are re-raised on that box as a KeyDown. The preview is then marked handled, so the
        /// arrows act inside the expression box. All other keys pass on unhandled.
        /// </summary>
        private void OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (!(RootGrid.View is TableView grid))
            {
                return;
            }

            var activeEditor = grid.ActiveEditor;
            if (e.Key == Key.Left || e.Key == Key.Right)
            {
                var expressionBox = e.OriginalSource as HighlightExpressionBox;

                if (expressionBox != null)
                {
                    var source = PresentationSource.FromVisual(expressionBox);

                    if (activeEditor != null && source != null)
                    {
                        var args = new KeyEventArgs(e.KeyboardDevice, source, 0, e.Key)
                        {
                            RoutedEvent = Keyboard.KeyDownEvent
                        };
                        expressionBox?.RaiseEvent(args);
                        e.Handled = true;

                        return;
                    }
                }
            }

            e.Handled = false;
        }

        /// <summary>
        /// Each source row's visibility comes from the view model's OnFilter. With no view model
        /// every row is shown. When no row is found for the list index, the event is left unhandled
        /// and the grid's own filter decides.
        /// </summary>
        private void OnCustomRowFilter(object sender, RowFilterEventArgs e)
        {
            if (this.ViewModel == null)
            {
                e.Visible = true;
                e.Handled = true;

                return;
            }

            var row = RootGrid.GetRowByListIndex(e.ListSourceRowIndex);
            if (row != null)
            {
                e.Visible = this.ViewModel.OnFilter(row);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Sets Tag to true first, which lets SaveRuleClassViewState save this expander's changes
        /// from then on. It then restores the state saved under the group's name: true expands,
        /// false collapses, and no saved value keeps the expander as it is.
        /// </summary>
        private void RuleClassExpanderLoaded(object sender, RoutedEventArgs e)
        {
            var expander = (Melnotro.Controls.Wpf.Expander)sender;

            expander.Tag = true;
            if (!(expander.DataContext is CollectionViewGroup group))
            {
                return;
            }

            var name = group.Name.ToString();
            var expanded = this.ViewModel.ViewStates.GetExpandedRuleClassGroupState(name);

            if (!expanded.HasValue)
            {
                return;
            }
            expanded = this.ViewModel.ViewStates.GetExpandedRuleClassGroupState(name);
            bool wantedState = true;
            if (expanded.GetValueOrDefault() == wantedState && expanded.HasValue)
            {
                expander.IsExpanded = true;
            }
            expanded = this.ViewModel.ViewStates.GetExpandedRuleClassGroupState(name);
            wantedState = false;
            if (expanded.GetValueOrDefault() == wantedState && expanded.HasValue)
            {
                expander.IsExpanded = false;
            }
        }
    }
}
