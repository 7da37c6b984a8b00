/*
 * Presents one group of a variant document as an editable grid: group components are the rows, the
 * group's options are the columns, and OptionsValues holds the cell for each option and row pair.
 * The constructor calls Initialize, which builds option and row view models from the group model
 * and hooks the row filter driven by SearchText and ShowOnlyChanged. Commands for groups and
 * options first change the model through the repository, and only when it reports success do they
 * update Options, every row and the messenger. SelectOption and OnCurrentItemChanged keep option
 * selection and component selection mutually exclusive.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using Melnotro.Controls.Wpf;
using Melnotro.Controls.Wpf.Dialogs;
using Melnotro.VariantManager.Contracts.DataModel;
using Melnotro.VariantManager.Contracts.DataModel.Enums;
using Melnotro.VariantManager.Contracts.DataModel.Objects;
using Melnotro.VariantManager.Contracts.Repositories;
using Melnotro.VariantManager.Contracts.Services;
using Melnotro.VariantManager.UI.Controls.Grids;
using Melnotro.VariantManager.UI.Infrastructure.ViewModels;
using Melnotro.VariantManager.UI.Messages;
using Melnotro.VariantManager.UI.Properties;
using Melnotro.VariantManager.UI.ViewModels.Common;
using Melnotro.VariantManager.UI.Views.Common;
using Infrastructure.Messaging.Interfaces;
using MessageBoxImage = System.Windows.MessageBoxImage;
using MessageBox = Melnotro.Controls.Wpf.MessageBox;

namespace Melnotro.VariantManager.UI.ViewModels.Groups
{
    public sealed class GroupViewModel : BaseItemsViewModel<GroupComponentViewModel>, IColumnModificationProvider
    {
        private readonly IVariantManagerRepository repository;
        private readonly IVariantManagerDocument document;
        private readonly IUIService uiService;
        /// <summary>
        /// May be null for the display properties below, which fall back to defaults, but
        /// RefreshItems and the option commands dereference it directly.
        /// </summary>
        private readonly IGroup groupModel;

        private ICommand addOptionsCommand;
        private ICommand editOptionCommand;
        private ICommand deleteOptionCommand;
        private ICommand addGroupCommand;
        private ICommand renameGroupCommand;
        private ICommand deleteGroupCommand;
        private ICommand crossProbeToComponentCommand;

        private GroupOptionViewModel currentOption;
        private bool isOptionsExists;

        private string searchText;
        private bool showOnlyChanged;

        /// <summary>
        /// Cell store for the grid: each entry pairs an option view model with a component row
        /// (RowBinding), holds the chosen VariantPartViewModel in Value, and holds the row's
        /// available values in Values.
        /// </summary>
        public MappedValueCollection OptionsValues { get; } = new MappedValueCollection();

        public GroupViewModel(IVariantManagerDocument document, IVariantManagerRepository repository, IUIService uiservice, IGroup groupModel, IMessenger messenger)
            : base(messenger)
        {
            this.document = document;
            this.repository = repository;
            this.groupModel = groupModel;
            this.uiService = uiservice;

            Initialize();
        }

        public string Name => groupModel?.Name;
        /// <summary>
        /// Always wrapped in parentheses, so a missing description yields "()"; ShowDescription
        /// compares Name with the raw description, not this wrapped text.
        /// </summary>
        public string Description => $"({groupModel?.Description})";
        public bool ShowDescription => !string.Equals(Name, groupModel?.Description);
        public GroupKind GroupKind => groupModel?.Kind ?? GroupKind.ManualCreated;
        /// <summary>
        /// Read from the model, so it raises no change notification on its own; the methods that
        /// add, load or remove options announce it explicitly.
        /// </summary>
        public int OptionsCount => groupModel?.Options.Count ?? 0;
        public bool IsMissing => groupModel?.IsMissing ?? false;
        public bool IsOptionsExists
        {
            get => this.isOptionsExists;
            set => Set(ref this.isOptionsExists, value);
        }

        public GroupOptionViewModel CurrentOption
        {
            get => currentOption;
            set => Set(ref currentOption, value);
        }

        public ObservableCollectionEx<GroupOptionViewModel> Options { get; private set; }

        /// <summary>
        /// Enables the rename and delete option commands; false when Options is null.
        /// </summary>
        public bool HasSelectedOptions => Options?.Any(option => option.IsSelected) ?? false;

        public string SearchText
        {
            get => searchText;
            set
            {
                Set(ref searchText, value);
                // Re-runs FilterItemsByCriteria over all rows on every assignment, even when the
                // value is unchanged.
                ItemsView.Refresh();
            }
        }

        public bool ShowOnlyChanged
        {
            get => showOnlyChanged;
            set
            {
                Set(ref showOnlyChanged, value);
                ItemsView.Refresh();
            }
        }

        /// <summary>
        /// Each command is created on first access and reused afterwards; the Can predicates gate
        /// the ones that need a selected option or a current row.
        /// </summary>
        public ICommand AddOptionCommand => addOptionsCommand ?? (addOptionsCommand = new SimpleCommand(AddOption));
        public ICommand EditOptionCommand => editOptionCommand ?? (editOptionCommand = new SimpleCommand(RenameOption, CanRenameOption));
        public ICommand DeleteOptionCommand => deleteOptionCommand ?? (deleteOptionCommand = new SimpleCommand(DeleteOption, CanDeleteOption));
        public ICommand AddGroupCommand => addGroupCommand ?? (addGroupCommand = new SimpleCommand(AddGroup));
        public ICommand RenameGroupCommand => renameGroupCommand ?? (renameGroupCommand = new SimpleCommand(RenameGroup));
        public ICommand DeleteGroupCommand => deleteGroupCommand ?? (deleteGroupCommand = new SimpleCommand(DeleteGroup));
        public ICommand CrossProbeToComponentCommand => crossProbeToComponentCommand ?? (crossProbeToComponentCommand = new SimpleCommand(CrossProbeToComponent, CanCrossProbeToComponent));
        /// <summary>
        /// The column-oriented commands of IColumnModificationProvider reuse the option commands,
        /// because each option is a grid column.
        /// </summary>
        public ICommand EditColumnCommand => EditOptionCommand;
        public ICommand CloneColumnCommand { get; }
        public ICommand DeleteColumnCommand => DeleteOptionCommand;
        public ICommand DeleteAllColumnsCommand { get; }
        public ICommand ShowPropertiesCommand { get; }

        public IGroup GetSourceObject()
        {
            return groupModel;
        }

        /// <summary>
        /// A non-null option clears CurrentItem first so no component row stays current; the loop
        /// then marks only the matching entry selected and makes it CurrentOption. Passing null, or
        /// an option that is not in Options, leaves every option deselected, and null also clears
        /// CurrentOption explicitly. Null entries in Options are skipped.
        /// </summary>
        public void SelectOption(GroupOptionViewModel option)
        {
            if (option != null)
            {
                CurrentItem = null;
            }
            else
            {
                CurrentOption = null;
            }

            foreach (var groupOptionViewModel in Options)
            {
                if (groupOptionViewModel == null)
                {
                    continue;
                }

                if (groupOptionViewModel == option)
                {
                    groupOptionViewModel.IsSelected = true;
                    CurrentOption = option;
                }
                else
                {
                    groupOptionViewModel.IsSelected = false;
                }
            }
        }

        /// <summary>
        /// Refreshes the name-related bindings and reconciles the rows with the model's current
        /// components; Options and OptionsCount are not touched here.
        /// </summary>
        public void UpdateState()
        {
            OnPropertyChanged(nameof(Name));
            OnPropertyChanged(nameof(Description));
            OnPropertyChanged(nameof(ShowDescription));
            OnPropertyChanged(nameof(IsMissing));

            SynchronizeComponentCollection();
        }

        /// <summary>
        /// Matches case-insensitively against the name, then the parenthesized description, then
        /// the rows; Any stops at the first matching row.
        /// </summary>
        public bool ContainsSearchValue(string text)
        {
            return Name.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0 ||
                   Description.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0 ||
                   Items.Any(component => component.ContainsSearchValue(text));
        }

        /// <summary>
        /// Counterpart of SelectOption: whenever the current row changes, all options are
        /// deselected and CurrentOption is cleared, so at most one of the two selections is active.
        /// </summary>
        protected override void OnCurrentItemChanged()
        {
            base.OnCurrentItemChanged();

            foreach (GroupOptionViewModel option in Options)
            {
                option.IsSelected = false;
            }

            CurrentOption = null;
        }

        /// <summary>
        /// Runs from the constructor. Options must exist before RefreshItems fills it, and the
        /// filter is attached after the rows are loaded and before base initialization.
        /// </summary>
        public override void Initialize(object options = null)
        {
            Options = new ObservableCollectionEx<GroupOptionViewModel>();

            RefreshItems();

            ItemsView.Filter += FilterItemsByCriteria;

            base.Initialize(options);
        }

        public void RefreshItems()
        {
            // Maps each option model to its view model so that component mappings, which are keyed
            // by option model, can find their column.
            var optionViewModels = new Dictionary<IOption, GroupOptionViewModel>();
            using (Options.DeclareSuppressChangeEventsBlock())
            {
                foreach (var option in groupModel.Options)
                {
                    var optionViewModel = new GroupOptionViewModel(option, this, Messenger);
                    Options.Add(optionViewModel);
                    // Dictionary.Add throws on a duplicate key, so the group's option models must
                    // be distinct.
                    optionViewModels.Add(option, optionViewModel);
                }
            }

            foreach (var component in groupModel.Components)
            {
                var componentViewModel = new GroupComponentViewModel(this.repository, component, Messenger);

                if (component.OptionToVariantPartMapping.Count > 0)
                {
                    foreach (var optionMapping in component.OptionToVariantPartMapping)
                    {
                        // The indexer throws KeyNotFoundException if a mapping refers to an option
                        // that is not among groupModel.Options.
                        var optionViewModel = optionViewModels[optionMapping.Key];
                        // Gets or creates the cell for this option and row pair. When a cell is
                        // returned, Value is set before Values, so GetAvailableValues receives the
                        // cell with its Value already in place.
                        var mappedValue = OptionsValues.ReturnIfExistAddIfNot(optionViewModel, componentViewModel);
                        if (mappedValue != null)
                        {
                            mappedValue.Value = new VariantPartViewModel(optionMapping.Value, Messenger);
                            mappedValue.Values = componentViewModel.GetAvailableValues(mappedValue);
                        }
                    }
                }

                // The row is added only after all of its cells exist.
                Items.Add(componentViewModel);
            }

            IsOptionsExists = Options.Count > 0;
            OnPropertyChanged(nameof(this.OptionsCount));
        }

        public void ClearOptions()
        {
            // Iterates over a snapshot because DeleteOption removes entries from Options while the
            // loop runs. Options whose repository deletion fails remain, so IsOptionsExists can
            // stay true.
            foreach (var option in Options.ToArray())
            {
                DeleteOption(option);
            }

            IsOptionsExists = Options.Count > 0;
            OnPropertyChanged(nameof(this.OptionsCount));
        }

        /// <summary>
        /// Row filter for ItemsView. Items that are not GroupComponentViewModel always pass. With
        /// ShowOnlyChanged, a row stays only if at least one of its cells holds a
        /// VariantPartViewModel whose Kind is not NotFitted, and it must then also pass the search
        /// text. Example: a row with one NotFitted cell and one empty cell is hidden, and adding a
        /// cell of any other kind shows it.
        /// </summary>
        private bool FilterItemsByCriteria(object model)
        {
            var viewModel = model as GroupComponentViewModel;
            if (viewModel == null)
            {
                return true;
            }

            if (ShowOnlyChanged)
            {
                // Scans every cell for each row, so filtering costs rows times cells.
                var mappedValues = this.OptionsValues.Where(mappedValue => mappedValue.RowBinding == viewModel);
                var hasChanged = false;
                foreach (var mappedValue in mappedValues)
                {
                    if (mappedValue.Value == null)
                    {
                        continue;
                    }

                    var variantPartViewModel = mappedValue.Value as VariantPartViewModel;
                    if (variantPartViewModel != null && variantPartViewModel.Kind != VariationKind.NotFitted)
                    {
                        hasChanged = true;
                        break;
                    }
                }

                if (!hasChanged)
                {
                    return false;
                }

                return FilterBySearchText(viewModel);
            }

            return FilterBySearchText(viewModel);
        }

        private bool FilterBySearchText(GroupComponentViewModel viewModel)
        {
            // An empty or null search shows every row.
            if (string.IsNullOrEmpty(SearchText))
            {
                return true;
            }

            return viewModel.ContainsSearchValue(SearchText);
        }

        private void CrossProbeToComponent()
        {
            // If the row's source object is null, null is passed to the repository;
            // CanCrossProbeToComponent only guarantees that a current row exists.
            repository.NavigateToComponent(CurrentItem.GetSourceObject()?.Component);
        }

        private bool CanCrossProbeToComponent()
        {
            return CurrentItem != null;
        }

        private void AddGroup()
        {
            // The repository receives this group's model along with the document; the added
            // message is sent only when it returns a group.
            var group = repository.AddGroup(document, groupModel);
            if (group != null)
            {
                Messenger.Send(new GroupAddedMessage(this));
            }
        }

        private void DeleteGroup()
        {
            // Proceeds only when the dialog returns OK; any other result cancels.
            if (MessageBox.Show(
                    Resources.View_Shared_Warning_Header,
                    Resources.GroupsView_Group_Remove_Message,
                    DialogButtons.OK | DialogButtons.Cancel,
                    MessageBoxImage.Warning,
                    DialogButtons.OK | DialogButtons.Cancel,
                    DialogButtons.Yes | DialogButtons.OK) != DialogResult.OK)
            {
                return;
            }

            // Options are deleted one by one, each through the repository and with its own removal
            // message, before the group deletion is attempted and whatever its outcome.
            ClearOptions();
            if (repository.DeleteGroup(document, groupModel))
            {
                Messenger.Send(new GroupRemovedMessage(this));
            }
        }

        private void RenameGroup()
        {
            var viewModel = new ModifyObjectDialogViewModel(Resources.GroupsView_Group_Rename_Title, Name);
            viewModel.RegisterValidator(
                nameof(ModifyObjectDialogViewModel.Value),
                Resources.EditView_Validation_EmptyValue,
                (vm, value) => !string.IsNullOrEmpty(value));

            // Keeping the current name passes; any other name must not match an existing group in
            // the document.
            viewModel.RegisterValidator(
                nameof(ModifyObjectDialogViewModel.Value),
                Resources.EditView_Validation_ValueExists,
                (vm, value) => string.Equals(Name, value) || repository.GetGroupByName(document, value) == null);
            viewModel.DialogType = nameof(RenameGroup);

            // A null uiService makes the condition false, so nothing is renamed. The repository is
            // called only after the dialog returns true, and the bindings are refreshed only if
            // the rename succeeds.
            if (uiService?.ShowDialog(() => new ModifyObjectDialogView(viewModel)) == true &&
                repository.RenameGroup(document, groupModel, viewModel.Value))
            {
                OnPropertyChanged(nameof(Name));
                OnPropertyChanged(nameof(Description));
                OnPropertyChanged(nameof(ShowDescription));
            }
        }

        private void AddOption()
        {
            IsOptionsExists = true;
            // Unique among the current option names ignoring case: the default itself if free,
            // else the default followed by 1, 2 and so on.
            var defaultName = GetDefaultOptionName(Resources.GroupsView_Option_Add_DefaultName);
            var optionModel = repository.AddOption(groupModel, defaultName, GroupVariationKind.Fitted);
            if (optionModel != null)
            {
                var optionViewModel = new GroupOptionViewModel(optionModel, this, Messenger);
                Options.Add(optionViewModel);

                // Every existing row gets a cell for the new column before the added message is
                // sent.
                foreach (var groupComponentViewModel in Items)
                {
                    groupComponentViewModel.AddOption(optionViewModel);
                }

                Messenger.Send(new GroupOptionAddedMessage(this, groupModel, optionModel));
            }
            // If the repository returned null, this resets the true set above whenever the group
            // still has no options.
            IsOptionsExists = Options.Count > 0;
            OnPropertyChanged(nameof(this.OptionsCount));
        }

        private string GetDefaultOptionName(string defaultName) => GetDefaultName(Options.Select(option => option.Name), defaultName);

        /// <summary>
        /// Returns defaultName if it is free, otherwise appends 1, 2 and onward until the result is
        /// not taken, comparing case-insensitively. Example: with taken names "Option" and
        /// "option1" and default "Option", "Option" is taken and "Option1" matches "option1", so
        /// "Option2" is returned. An empty takenNames returns defaultName unchanged.
        /// </summary>
        internal static string GetDefaultName(IEnumerable<string> takenNames, string defaultName)
        {
            var optionNames = new HashSet<string>(takenNames, StringComparer.OrdinalIgnoreCase);
            var optionName = defaultName;
            var postfix = 1;
            while (optionNames.Contains(optionName))
            {
                optionName = $"{defaultName}{postfix}";
                postfix++;
            }

            return optionName;
        }

        /// <summary>
        /// Acts on CurrentOption, which SelectOption keeps in step with the IsSelected flag that
        /// enables this command.
        /// </summary>
        private void RenameOption()
        {
            var viewModel = new ModifyObjectDialogViewModel(Resources.GroupsView_Group_Add_Title, this.CurrentOption.Name);
            viewModel.RegisterValidator(
                nameof(ModifyObjectDialogViewModel.Value),
                Resources.EditView_Validation_EmptyValue,
                (vm, value) => !string.IsNullOrEmpty(value));

            // Unlike RenameGroup, the current name is not exempt, so the new name must not match
            // any option that the repository finds in the group.
            viewModel.RegisterValidator(
                nameof(ModifyObjectDialogViewModel.Value),
                Resources.EditView_Validation_ValueExists,
                (vm, value) => repository.GetOptionByName(this.groupModel, value) == null);
            viewModel.DialogType = nameof(RenameOption);

            if (uiService?.ShowDialog(() => new ModifyObjectDialogView(viewModel)) == true &&
                repository.RenameOption(this.groupModel, this.CurrentOption.GetSourceObject(), viewModel.Value))
            {
                // After the repository rename succeeds, the option view model rereads its name,
                // and listeners are then told which option model changed.
                var option = this.CurrentOption;
                option.UpdateName();
                
                Messenger.Send(new GroupOptionRenamedMessage(this, this.groupModel, option.GetSourceObject()));
            }
        }

        private bool CanRenameOption()
        {
            return HasSelectedOptions;
        }

        private void DeleteOption()
        {
            if (MessageBox.Show(
                Resources.View_Shared_Warning_Header,
                Resources.GroupsView_Option_Remove_Message,
                DialogButtons.OK | DialogButtons.Cancel,
                MessageBoxImage.Warning,
                DialogButtons.OK | DialogButtons.Cancel,
                DialogButtons.Yes | DialogButtons.OK) != DialogResult.OK)
            {
                return;
            }

            var groupOptionViewModel = CurrentOption;
            DeleteOption(groupOptionViewModel);
            IsOptionsExists = Options.Count > 0;
            OnPropertyChanged(nameof(this.OptionsCount));
        }

        private bool CanDeleteOption()
        {
            return HasSelectedOptions;
        }

        /// <summary>
        /// Shared by the delete command and ClearOptions. Nothing changes in the view unless the
        /// repository deletion succeeds; then the column leaves Options, every row drops its cell,
        /// and the removal message carries the option model. Callers update IsOptionsExists and
        /// OptionsCount themselves.
        /// </summary>
        private void DeleteOption(GroupOptionViewModel groupOptionViewModel)
        {
            if (repository.DeleteOption(groupModel, groupOptionViewModel.GetSourceObject()))
            {
                Options.Remove(groupOptionViewModel);

                foreach (var groupComponentViewModel in Items)
                {
                    groupComponentViewModel.DeleteOption(groupOptionViewModel);
                }

                Messenger.Send(new GroupOptionRemovedMessage(this, groupModel, groupOptionViewModel.GetSourceObject()));
            }
        }

        /// <summary>
        /// Reconciles rows with the model by set difference: rows whose component is gone are
        /// removed, components without a row get a new row appended, and matching rows are kept as
        /// they are. Example: with model components A and B and rows for B and C, the C row is
        /// removed, an A row is added, and the B row stays. Does nothing without a group model.
        /// </summary>
        private void SynchronizeComponentCollection()
        {
            if (groupModel == null)
            {
                return;
            }

            // Matched entries are removed from this set, so after the first loop it holds exactly
            // the components that still lack a row.
            var expectedComponents = new HashSet<IGroupComponent>(this.groupModel.Components);
            var redundantComponents = new List<GroupComponentViewModel>();
            using (Items.DeclareSuppressChangeEventsBlock())
            {
                // Removals are collected first and applied after the loop, so Items is not
                // modified while it is being enumerated.
                foreach (var groupComponentViewModel in this.Items)
                {
                    var groupModelComponent = groupComponentViewModel.GetSourceObject();
                    if (!expectedComponents.Contains(groupModelComponent))
                    {
                        redundantComponents.Add(groupComponentViewModel);
                    }
                    else
                    {
                        expectedComponents.Remove(groupModelComponent);
                    }
                }

                foreach (var redundantComponent in redundantComponents)
                {
                    this.Items.Remove(redundantComponent);
                }

                foreach (var missingComponent in expectedComponents)
                {
                    this.Items.Add(new GroupComponentViewModel(this.repository, missingComponent, this.Messenger));
                }
            }
        }
    }
}
