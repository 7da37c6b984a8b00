/*
 * A view model for a grid of constraint classes and rules drawn from an
 * IConstraintParametersSource, built on the shared group-edit collection base. GetItems supplies
 * the first source collection and GetMergedItems combines all of them. Add and edit both go
 * through AddOrUpdateConstraintRule, which is passed null for a new rule or an existing rule to
 * get an edited copy. The copy's SchConstraint is then written back into the rule. Add, edit and
 * delete all depend on the items' CanEditConstrainParameters flag, and clearance-matrix rules can
 * never be edited or deleted.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Melnotro.Common.Wpf;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Wrappers.ConstraintParameter;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.Views;
using Melnotro.Edp.Interfaces.Extenstions;
using InteractiveProperties.Providers.SCH.Views.Properties;

namespace InteractiveProperties.Providers.SCH.Views.ViewModels.Collections
{
    public class SchDirectiveConstraintManagerRulesCollectionViewModel : BaseSchWrapperGroupEditCollectionViewModel<ConstraintParameterWrapperCollection, IConstraintParameter>
    {
        private readonly IConstraintParametersSource constraintParametersSource;
        /// <summary>
        /// Created once in the constructor and reused by every GetMergedItems call, so the merged
        /// view is always this same instance and only its contents are replaced.
        /// </summary>
        private readonly ConstraintParameterWrapperCollection groupConstraintNetParameters;
        private ICommand validateConstraintValueCommand;

        /// <summary>
        /// Falls back to "Scope: *" when Items or its DataScope is null.
        /// </summary>
        public string DataScope => $"Scope: {(Items?.DataScope ?? "*")}";

        public SchDirectiveConstraintManagerRulesCollectionViewModel(IConstraintParametersSource viewModel)
            : base(viewModel)
        {
            constraintParametersSource = viewModel;
            groupConstraintNetParameters = new ConstraintParameterWrapperCollection(ViewModel.DataObjects, constraintParametersSource);
        }

        public override void NotifyPropertiesChanged()
        {
            base.NotifyPropertiesChanged();
            // DataScope is computed, so it must be raised here explicitly whenever the base
            // refreshes its properties.
            OnPropertyChanged(nameof(DataScope));
        }

        /// <summary>
        /// Only constraint class rows are editable in place, while rules and other row types return
        /// false.
        /// </summary>
        public override bool IsItemEditable => IsEditable();

        public ICommand ValidateConstraintValueCommand => validateConstraintValueCommand ??= new RelayCommand<GridCellValidationParameters>(ValidateValue);

        private void ValidateValue(GridCellValidationParameters validationParameter)
        {
            // Non-string values, or an empty grid, leave validationParameter untouched.
            if (HasItems && validationParameter.Value is string name)
            {
                validationParameter.IsValid = constraintParametersSource.IsConstraintClassNameValid(name);
                if (!validationParameter.IsValid)
                {
                    validationParameter.ErrorContent = Resources.ConstraintParameter_ClassNameExists;
                }
            }
        }

        protected override ConstraintParameterWrapperCollection GetItems()
        {
            // Returns null when the source has no collections.
            return constraintParametersSource.ConstraintNetProperties.FirstOrDefault();
        }

        protected override ConstraintParameterWrapperCollection GetMergedItems()
        {
            // Suppresses change events so that the clear and each add do not raise events one by
            // one while the shared collection is rebuilt.
            using (groupConstraintNetParameters.DeclareSuppressChangeEventsBlock())
            {
                groupConstraintNetParameters.Clear();
                foreach (var constraintNetParameter in constraintParametersSource.ConstraintNetProperties)
                {
                    // Null source collections are skipped, and entries are appended in source
                    // order without removing duplicates.
                    constraintNetParameter?.ForEach(constraint => groupConstraintNetParameters.Add(constraint));
                }
            }

            return groupConstraintNetParameters;
        }

        private bool IsEditable()
        {
            return CurrentItem is ConstraintClassWrapper;
        }

        protected override bool CanAddItem(object param)
        {
            return CanEditConstraintParameters();
        }

        protected override object AddItem()
        {
            // Null asks for a new rule, and the result becomes CurrentItem so that GetNewItem
            // hands back this same object.
            CurrentItem = constraintParametersSource.AddOrUpdateConstraintRule(null);
            return CurrentItem;
        }

        protected override IConstraintParameter GetNewItem(object itemParam)
        {
            return CurrentItem;
        }

        protected override bool CanEditItem(object param)
        {
            bool IsConstraintRuleEditable(object rule)
            {
                // Only rule wrappers that are not clearance-matrix rules qualify, so constraint
                // classes are never editable here.
                return rule is ConstraintRuleWrapper { IsClearanceMatrixRule: false};
            }

            if (!CanEditConstraintParameters())
            {
                return false;
            }

            if (param is IWrapperGroupEdit wrapperGroupEdit)
            {
                return IsConstraintRuleEditable(wrapperGroupEdit);
            }

            if (param is IEnumerable<SelectedGridItem> selectedGridItems)
            {
                // For an empty selection All returns true, so editing is allowed.
                return selectedGridItems.Select(gridItem => gridItem.Item).All(IsConstraintRuleEditable);
            }

            return false;
        }

        protected override void EditItem(object param)
        {
            // With a multi-row selection only the first selected item is edited.
            var editWrapperGroup = param as IWrapperGroupEdit ?? (param as IEnumerable<SelectedGridItem>)?.FirstOrDefault()?.Item as IWrapperGroupEdit;
            if (editWrapperGroup is not { } selectedView)
            {
                return;
            }

            if (selectedView is ConstraintRuleWrapper selectedRule)
            {
                // A null copy leaves the selected rule unchanged and raises no notifications.
                var ruleCopy = constraintParametersSource.AddOrUpdateConstraintRule(selectedRule);
                if (ruleCopy == null)
                {
                    return;
                }

                selectedRule.UpdateSchConstraint(ruleCopy.SchConstraint);
                NotifyPropertiesChanged();
            }
        }

        protected override bool CanDeleteItem(object param)
        {
            // Deletion follows exactly the same rules as editing.
            return CanEditItem(param);
        }

        private bool CanEditConstraintParameters()
        {
            // False when there are no items.
            return Items?.CanEditConstrainParameters ?? false;
        }
    }
}
