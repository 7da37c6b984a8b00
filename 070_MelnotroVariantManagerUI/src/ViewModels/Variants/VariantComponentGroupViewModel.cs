/*
 * Keeps one group row of a variant grid: the options a group cell can take and the spread of a
 * chosen option's variant parts onto the group's child component rows. Choices are the
 * repository's predefined options, minus the custom-variations one, followed by the group's own
 * options. Picking an option in a variant column applies the mapped part to each child's cell in
 * that column and marks that cell as group-driven. Messenger messages and each option's
 * ValuesChanged event keep the choices and the child cells in step. All cells live in the shared
 * variantsValues store, keyed by variant column and component row.
 */
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using Melnotro.Controls.Wpf;
using Melnotro.VariantManager.Contracts.DataModel;
using Melnotro.VariantManager.Contracts.DataModel.Enums;
using Melnotro.VariantManager.Contracts.DataModel.Objects;
using Melnotro.VariantManager.Contracts.EventArgs;
using Melnotro.VariantManager.Contracts.Repositories;
using Melnotro.VariantManager.Contracts.Services;
using Melnotro.VariantManager.UI.Controls.Grids;
using Melnotro.VariantManager.UI.Messages;
using Melnotro.VariantManager.UI.Models.Enums;
using Melnotro.VariantManager.UI.ViewModels.Groups;
using Infrastructure.Messaging.Interfaces;

namespace Melnotro.VariantManager.UI.ViewModels.Variants
{
    public sealed class VariantComponentGroupViewModel : BaseVariantComponent
    {
        /// <summary>
        /// Component rows of this group; AddChildComponent and RemoveChildComponent keep this list
        /// and each child's group back-reference in step.
        /// </summary>
        public ObservableCollectionEx<VariantComponentViewModel> Children { get; } = new ObservableCollectionEx<VariantComponentViewModel>();

        /// <summary>
        /// Shared cell store: RowBinding is a component or group view model, ColumnBinding the
        /// variant view model, and ReturnIfExistAddIfNot creates a missing cell on demand.
        /// </summary>
        private readonly MappedValueCollection variantsValues;
        private readonly IGroup group;
        /// <summary>
        /// Lookup from model option to its view model, used for membership checks and removal;
        /// Dictionary.Add throws on a repeated key, so each option may be added only once.
        /// </summary>
        private readonly Dictionary<IOption, GroupOptionViewModel> optionToOptionViewModelsMap = new Dictionary<IOption, GroupOptionViewModel>();
        /// <summary>
        /// Options offered in this group's cells; the predefined custom-variations option is never
        /// added here.
        /// </summary>
        private readonly ObservableCollectionEx<GroupOptionViewModel> availableOptions = new ObservableCollectionEx<GroupOptionViewModel>();
        /// <summary>
        /// Predefined option of kind CustomVariations, used as the template for per-cell custom
        /// options; it stays null if the repository returns no such option.
        /// </summary>
        private GroupOptionViewModel customGroupOption;
        /// <summary>
        /// Starts true, so the group shows expanded before any toggle.
        /// </summary>
        private bool isExpanded = true;

        public VariantComponentGroupViewModel(IVariantManagerDocument document, IVariantManagerRepository repository, IGroup group,
            MappedValueCollection variantsValues, IUIService uiService, IMessenger messenger)
            : base(document, repository, uiService, messenger)
        {
            this.group = group;
            this.variantsValues = variantsValues;

            // Runs last because AddOptions reads group.Options and later steps use variantsValues.
            Initialize();
        }

        public event EventHandler<bool> Expanded;

        public override string Designator => string.Empty;

        public override string Name => group?.Name;

        public override VariantComponentKind Kind => VariantComponentKind.Group;

        public override bool IsGroup => true;

        public bool IsExpanded
        {
            get { return isExpanded; }
            // OnExpanded raises Expanded with the stored state.
            set { SetAndRun(ref isExpanded, value, OnExpanded); }
        }

        public override void Initialize(object options = null)
        {
            AddOptions();

            ExpandCollapseComponentsCommand = new SimpleCommand(() => { IsExpanded = !IsExpanded; });
            // These messages are shared by all groups; each handler returns early unless the
            // message's Group is this group by reference.
            Messenger.Register<GroupOptionAddedMessage>(this, OnGroupOptionAdded);
            Messenger.Register<GroupOptionRenamedMessage>(this, OnGroupOptionRenamed);
            Messenger.Register<GroupOptionRemovedMessage>(this, OnGroupOptionRemoved);

            base.Initialize(options);
        }

        public override void SetValue(MappedValue cellData, object value, bool notifyValueChanged = true)
        {
            // Grid edits write through, notify and update data on the children.
            SetValue((IMappedValue)cellData, value, notifyValueChanged, true);
        }

        public void SetValueWithoutUpdateData(MappedValue cellData, object value)
        {
            // Same path as SetValue, but children receive false for both notifyValueChanged and
            // updateData.
            SetValue((IMappedValue)cellData, value, false, false);
        }

        public IGroup GetSourceObject() => group;

        public GroupOptionViewModel GetOptionByModel(IOption option)
        {
            // Matches by reference with a linear scan; the custom-variations option is not in
            // availableOptions, so asking for it returns null.
            return availableOptions.FirstOrDefault(optionVm => ReferenceEquals(optionVm.GetSourceObject(), option));
        }

        public override void AddVariant(VariantViewModel variant) => Items.Add(variant);

        public override void DeleteVariant(VariantViewModel variant)
        {
            Items.Remove(variant);
        }

        public override bool ContainsSearchValue(string text)
        {
            // Case-insensitive substring match on the group name, e.g. "dri" matches "Drive".
            return Name.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        public void AddChildComponent(VariantComponentViewModel affectedComponent)
        {
            Children.Add(affectedComponent);
            // Sets the child's back-reference so it knows its owning group; RemoveChildComponent
            // clears it with null.
            affectedComponent.SetGroup(this);
        }

        public void RemoveChildComponent(VariantComponentViewModel affectedComponent)
        {
            Children.Remove(affectedComponent);
            affectedComponent.SetGroup(null);
        }

        internal override IList GetAvailableValues(MappedValue cellData)
        {
            // Every cell of this row shares one choice list, whatever cellData is.
            return availableOptions;
        }

        public void SetCustomState(bool value, VariantViewModel variantPartViewModel)
        {
            // Gets or creates the cell at this variant's column and this group's row.
            MappedValue cellData = variantsValues.ReturnIfExistAddIfNot(variantPartViewModel, this);

            // Nothing changes when the cell is empty or already has the requested custom state.
            // Clearing the flag leaves the value alone; only setting it swaps in a custom option.
            if (cellData?.Value == null || cellData.IsCustomValue == value)
            {
                return;
            }

            cellData.IsCustomValue = value;

            if (cellData.IsCustomValue)
            {
                // Records which option was customised, so later changes or removal of that option
                // can be traced back to this cell. Each cell gets its own custom option object.
                GroupOptionViewModel cellCustomOption = new GroupOptionViewModel(customGroupOption.GetSourceObject(), null, Messenger);
                // Example: a cell holding option A becomes a fresh custom option whose
                // OriginalCustomOption is A, so ResetGroupOptionValues and
                // UpdateOptionValuesForVariants still match the cell against A. A previous value
                // that is not a GroupOptionViewModel leaves this null.
                cellCustomOption.OriginalCustomOption = (cellData.Value as GroupOptionViewModel)?.GetSourceObject();
                cellData.Value = cellCustomOption;
            }
        }

        private void SetValue(IMappedValue cellData, object value, bool notifyValueChanged = true, bool updateData = true)
        {
            GroupOptionViewModel option = value as GroupOptionViewModel;
            // Values other than group options are ignored, leaving the cell and children
            // untouched.
            if (option == null)
            {
                return;
            }

            // A UseComponentVariations choice is stored as an empty cell, so children fall back to
            // their own values.
            cellData.Value = option.VariationKind == GroupVariationKind.UseComponentVariations ? null : value;

            VariantViewModel variantViewModel = cellData.ColumnBinding as VariantViewModel;
            UpdateChildrenValues(variantViewModel, option.GetSourceObject(), notifyValueChanged, updateData);
        }

        private void AddOptions()
        {
            foreach (IOption option in Repository.GetPredefinedOptions())
            {
                // The custom-variations option is kept aside, not offered and not subscribed to
                // ValuesChanged.
                if (option.VariationKind == GroupVariationKind.CustomVariations)
                {
                    customGroupOption = new GroupOptionViewModel(option, null, Messenger);
                    continue;
                }

                AddOption(option);
            }

            foreach (IOption groupOption in group.Options)
            {
                AddOption(groupOption);
            }
        }

        private void AddOption(IOption option)
        {
            // Subscribed so part changes reach child cells; RemoveOption unsubscribes.
            option.ValuesChanged += OptionOnValuesChanged;

            GroupOptionViewModel optionGroupViewModel = new GroupOptionViewModel(option, null, Messenger);
            optionToOptionViewModelsMap.Add(option, optionGroupViewModel);
            availableOptions.Add(optionGroupViewModel);
        }

        private void RemoveOption(IOption option)
        {
            if (!optionToOptionViewModelsMap.ContainsKey(option))
            {
                return;
            }

            // Cells using the option are cleared before it is dropped, so no cell keeps a removed
            // option.
            ResetGroupOptionValues(option);
            option.ValuesChanged -= OptionOnValuesChanged;

            GroupOptionViewModel optionGroupViewModel = optionToOptionViewModelsMap[option];
            optionToOptionViewModelsMap.Remove(option);
            availableOptions.Remove(optionGroupViewModel);
        }

        private void ResetGroupOptionValues(IOption option)
        {
            // Only cells in this group's own row are checked.
            foreach (MappedValue mappedValue in variantsValues.Where(mappedValue => mappedValue.RowBinding.Equals(this)))
            {
                GroupOptionViewModel value = mappedValue.Value as GroupOptionViewModel;
                if (value == null)
                {
                    continue;
                }

                // Custom cells are matched through the option they were customised from.
                IOption sourceOption = value.OriginalCustomOption ?? value.GetSourceObject();
                if (!sourceOption.Equals(option))
                {
                    continue;
                }

                ResetValue(mappedValue);
            }
        }

        private void ResetValue(IMappedValue mappedValue)
        {
            // Clears the group cell; children in the same column keep their applied values but
            // lose the group flag below.
            mappedValue.Value = null;

            // ToDictionary throws on a repeated key, so each row may appear at most once per
            // column.
            Dictionary<object, MappedValue> componentsMapValue = variantsValues
                .Where(variantValue => variantValue.ColumnBinding == mappedValue.ColumnBinding)
                .ToDictionary(mapValue => mapValue.RowBinding, mapValue => mapValue);

            foreach (VariantComponentViewModel child in Children)
            {
                // A child with no mapped value in this variant's column has nothing to reset.
                if (componentsMapValue.TryGetValue(child, out MappedValue childValue))
                {
                    childValue.IsGroupValue = false;
                }
            }
        }

        private void UpdateChildrenValues(VariantViewModel variantViewModel, IOption option, bool notifyValueChanged = true, bool updateData = true)
        {
            // The caller has already stored the new value, so when it is null
            // (UseComponentVariations) SetCustomState returns at once and IsCustomValue is left as
            // it was.
            SetCustomState(false, variantViewModel);

            foreach (VariantComponentViewModel componentViewModel in Children)
            {
                // Creates the child's cell in this column if it does not exist yet.
                MappedValue cellData = variantsValues.ReturnIfExistAddIfNot(variantViewModel, componentViewModel);
                if (componentViewModel == null || cellData == null)
                {
                    continue;
                }

                // Finds the group's entry for the child's underlying component, or null if the
                // group does not list it.
                IGroupComponent groupComponent = group.Components.FirstOrDefault(component => component.Component.Equals(componentViewModel.GetSourceObject().Component));
                IVariant variant = variantViewModel?.GetSourceObject();
                // Hidden when the group does not list the child, the option defers to component
                // variations, or the option has no part mapped for this component. Example: option
                // B maps a part only for component X, so child Y gets a null part and a null
                // option.
                bool isOptionHidden = groupComponent == null || option.VariationKind == GroupVariationKind.UseComponentVariations || !(groupComponent.OptionToVariantPartMapping.ContainsKey(option));
                IVariantPart variantPart = isOptionHidden ? null : groupComponent.OptionToVariantPartMapping[option];
                IOption optionForApply = isOptionHidden ? null : option;

                componentViewModel.ApplyValue(cellData, variant, variantPart, optionForApply, notifyValueChanged, updateData);
                // Marks the cell as group-driven, which UpdateOptionValuesForVariants checks
                // before reapplying and ResetValue clears.
                cellData.IsGroupValue = true;

            }
        }

        private void UpdateOptionValuesForVariants(IOption updatedOption, IGroupComponent component, IVariantPart variantPartValue)
        {
            // Only this row's cells that hold an option can depend on the changed option.
            IEnumerable<MappedValue> groupMappedValues = variantsValues.Where(mappedValue => mappedValue.RowBinding.Equals(this) && mappedValue.Value is GroupOptionViewModel);
            foreach (MappedValue mappedValue in groupMappedValues)
            {
                GroupOptionViewModel groupOptionViewModel = mappedValue.Value as GroupOptionViewModel;
                IOption sourceOption = groupOptionViewModel?.OriginalCustomOption ?? groupOptionViewModel?.GetSourceObject();
                // Skips cells whose option, or original option for a custom cell, differs from the
                // updated one.
                if (!(sourceOption?.Equals(updatedOption) ?? false))
                {
                    continue;
                }

                Dictionary<object, MappedValue> componentsMapValue = variantsValues
                    .Where(variantValue => variantValue.ColumnBinding == mappedValue.ColumnBinding)
                    .ToDictionary(mapValue => mapValue.RowBinding, mapValue => mapValue);

                foreach (VariantComponentViewModel child in Children)
                {
                    if (!componentsMapValue.TryGetValue(child, out MappedValue value))
                    {
                        continue;
                    }

                    IVariantComponent childComponent = (value.RowBinding as VariantComponentViewModel)?.GetSourceObject();
                    // Only the child whose component identity matches the changed group component
                    // is touched.
                    if (!(childComponent?.Identity.Equals(component.Identity) ?? false))
                    {
                        continue;
                    }

                    IVariant variant = (value.ColumnBinding as VariantViewModel)?.GetSourceObject();

                    // A child cell without the group flag keeps its value when the option's part
                    // changes.
                    if (value.IsGroupValue)
                    {
                        child.ApplyValue(value, variant, variantPartValue, sourceOption, true, true);
                    }
                }
            }
        }

        private void OnExpanded()
        {
            Expanded?.Invoke(this, isExpanded);
        }

        private void OnGroupOptionRemoved(GroupOptionRemovedMessage message)
        {
            if (!ReferenceEquals(group, message.Group))
            {
                return;
            }

            if (optionToOptionViewModelsMap.ContainsKey(message.Option))
            {
                // Cells using the option are reset before it leaves the choices.
                RemoveOption(message.Option);
            }
        }

        private void OnGroupOptionRenamed(GroupOptionRenamedMessage message)
        {
            if (!ReferenceEquals(group, message.Group))
            {
                return;
            }

            if (optionToOptionViewModelsMap.ContainsKey(message.Option))
            {
                // Renames the existing view model in place, so cells already holding it keep the
                // same object.
                optionToOptionViewModelsMap[message.Option].UpdateName();
            }
        }

        private void OnGroupOptionAdded(GroupOptionAddedMessage message)
        {
            if (!ReferenceEquals(group, message.Group))
            {
                return;
            }

            // No membership check here; AddOption relies on the option not yet being in the map.
            AddOption(message.Option);
        }

        private void OptionOnValuesChanged(object sender, OptionValueChangedEventArgs eventArgs)
        {
            IOption option = sender as IOption;
            if (option == null)
            {
                return;
            }

            // The event args give the group component and its new variant part for that option.
            UpdateOptionValuesForVariants(option, eventArgs.GroupComponent, eventArgs.VariantPart);
        }
    }
}
