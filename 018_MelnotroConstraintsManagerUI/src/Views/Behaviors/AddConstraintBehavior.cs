/*
 * Intercepts value changes in a grid cell editor and turns them into constraint operations on a
 * design document view model, vetoing edits the grid must not apply. The handler is subscribed in
 * OnAttached and removed in OnDetaching. Nothing happens unless ViewModel holds a
 * DesignDocumentViewModel. On an EmptyDesignConstraintModel row, a chosen scope adds a constraint
 * and a typed class name starts creating a constraint class. On a DesignConstraintModel row,
 * switching to a different scope is refused.
 */
using System;
using System.Windows;
using Melnotro.ConstraintsManager.Abstractions;
using Melnotro.ConstraintsManager.UI.Models.Design;
using Melnotro.ConstraintsManager.UI.ViewModels.Design;
using DevExpress.Mvvm.UI.Interactivity;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;

namespace Melnotro.ConstraintsManager.UI.Views.Behaviors
{
    public class AddConstraintBehavior : Behavior<BaseEdit>
    {
        /// <summary>
        /// Typed as object so any binding is accepted; EditValueChanging casts it and does nothing
        /// when it is not a DesignDocumentViewModel.
        /// </summary>
        public static readonly DependencyProperty ViewModelProperty =
            DependencyProperty.Register("ViewModel", typeof(object), typeof(AddConstraintBehavior),
                new PropertyMetadata(null));

        public object ViewModel
        {
            get => GetValue(ViewModelProperty);
            set => SetValue(ViewModelProperty, value);
        }
        protected override void OnAttached()
        {
            base.OnAttached();

            AssociatedObject.EditValueChanging += EditValueChanging;
        }

        private void EditValueChanging(object sender, EditValueChangingEventArgs e)
        {
            var viewModel = ViewModel as DesignDocumentViewModel;
            // The editor's DataContext is taken as the grid cell data, whose RowData.Row is the
            // model of the row being edited.
            var editCell = AssociatedObject.DataContext as EditGridCellData;

            if (viewModel != null)
            {
                var customDesign = editCell?.RowData?.Row as EmptyDesignConstraintModel;
                if (customDesign != null)
                {
                    if (e.NewValue is IScopeGroupData scope)
                    {
                        viewModel.AddConstraint(scope);
                        // With GroupNumber 0 the scope value is left in the editor. With a
                        // positive GroupNumber the edit is cancelled after the constraint is
                        // added, so the cell keeps its previous value.
                        if (customDesign.GroupNumber > 0)
                        {
                            e.IsCancel = true;
                            e.Handled = true;
                            return;
                        }
                        return;
                    }
                    else
                    {
                        if (customDesign.IsClass &&
                            e.NewValue is string className && !string.IsNullOrEmpty(className))
                        {
                            // Clearing the editor and cancelling keeps the typed name out of the
                            // EmptyDesignConstraintModel row.
                            AssociatedObject.EditValue = string.Empty;
                            e.IsCancel = true;
                            e.Handled = true;

                            // BeginInvoke queues the creation to run after this handler and the
                            // cancelled edit have returned, instead of running it inside the
                            // event.
                            Dispatcher.BeginInvoke(new Action(() =>
                            {
                                viewModel.TryCreateConstraintClass(customDesign.ConstraintsType, className);
                            }));
                        }
                        else if (e.NewValue != null)
                        {
                            AssociatedObject.EditValue = string.Empty;
                            e.IsCancel = true;
                            e.Handled = true;
                        }
                    }
                }
            }

            // Reached for non-scope values on an EmptyDesignConstraintModel row and for every
            // value on other rows, but only scope values are checked here.
            if (viewModel != null)
            {
                if (e.NewValue is IScopeGroupData scope)
                {
                    var rowData = editCell?.RowData?.Row as DesignConstraintModel;
                    // A row with no scope yet accepts the value, as does the same scope again by
                    // Equals. A different scope cancels the edit.
                    if (rowData != null &&
                        rowData.ScopeGroupData != null &&
                        !rowData.ScopeGroupData.Equals(scope))
                    {
                        e.IsCancel = true;
                        e.Handled = true;
                    }
                }
            }
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();

            AssociatedObject.EditValueChanging -= EditValueChanging;
        }
    }
}
