/*
 * Backs a searchable, group-filtered list of board parameters. The constructor creates the service
 * and subscribes to its added, edited and removed events before Init builds the wrappers and the
 * group filter items. The wrappers are shown through a default collection view that is sorted by
 * DisplayName and filtered by search text and selected groups. The "All" item and the per-group
 * items keep each other in sync through SelectionChanged, and each change refreshes the view.
 * Reload swaps the parameter source, rebuilds both lists and restores the earlier selection and
 * deselected groups. Commands place the selected parameter, add one with a unique name, and remove
 * one in two steps.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.BoardParameters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.DataObjects.Documents;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Helpers;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Services.BoardParameters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Converters;
using RT_Workspace;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
// ReSharper disable StringLiteralTypo
// ReSharper disable UnusedMemberInSuper.Global

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.BoardParameters;

public class BoardParametersViewModel : NotifyPropertyChangedBase
{
    /// <summary>
    /// Its events update the parameters list one item at a time between reloads.
    /// </summary>
    private readonly IBoardParametersService boardParametersService;

    public BoardParametersViewModel()
    {
        boardParametersService = new BoardParametersService();
        boardParametersService.ParameterAdded += BoardParametersServiceOnParameterAdded;
        boardParametersService.ParameterEdited += BoardParametersServiceOnParameterEdited;
        boardParametersService.ParameterRemoved += BoardParametersServiceOnParameterRemoved;
        Init();
    }

    #region Public Properties

    public ICollectionView ParametersView { get; private set; }

    public bool InDeletingProcess
    {
        get => inDeletingProcess;
        set => Set(ref inDeletingProcess, value);
    }

    public BoardParameterViewModel SelectedParameter
    {
        get => selectedParameter;
        set => Set(ref selectedParameter, value);
    }

    public BoardParameterViewModel CurrentParameter
    {
        get => currentParameter;
        // Assigning null falls back to the selected parameter, so CurrentParameter is null only
        // when nothing is selected.
        set => Set(ref currentParameter, value ?? selectedParameter);
    }

    /// <summary>
    /// Computed on each read and raises no change notification of its own.
    /// </summary>
    public bool HasSelectedParameter => SelectedParameter != null;

    public ObservableCollectionEx<ParameterGroupFilterItemViewModel> ParameterGroups
    {
        get => parameterGroups;
        private set => Set(ref parameterGroups, value);
    }

    /// <summary>
    /// False while no "All" item exists, for example before the groups are built.
    /// </summary>
    public bool IsSelectedGroupFilterAll => parameterGroupFilterAll is { IsSelected: true };

    #endregion Public Properties

    #region Commands
        
    /// <summary>
    /// Each command is created on first access and cached in its field, so later reads return the
    /// same instance.
    /// </summary>
    public ICommand PlaceParameterCommand => placeStringCommand ??= new SimpleCommand(PlaceParameter, CanPlaceParameter);
    public ICommand AddParameterCommand => addStringCommand ??= new SimpleCommand(AddParameter, CanAddParameter);
    public ICommand PlaceParameterByShortcutCommand => placeStringByShortcutCommand ??= new RelayCommand<DataGridCell>(PlaceParameterByShortcut, PlaceParameterByShortcutCanExecute);
    public ICommand StartRemoveParameterCommand => startRemoveParameterCommand ??= new SimpleCommand(StartRemoveParameter, CanStartRemoveParameter);
    public ICommand CancelRemoveParameterCommand => cancelRemoveParameterCommand ??= new SimpleCommand(CancelRemoveParameter);
    public ICommand RemoveParameterCommand => removeStringCommand ??= new SimpleCommand(RemoveParameter);

    #endregion Commands

    #region Private Methods

    /// <summary>
    /// The parameters must be filled before GetParameterGroups runs, because the group list is
    /// derived from them.
    /// </summary>
    private void Init()
    {
        parameters = new ObservableCollectionEx<BoardParameterViewModel>(GetParameters());
        ParametersView = CollectionViewSource.GetDefaultView(parameters);
        ParametersView.SortDescriptions.Add(new SortDescription(nameof(BoardParameterViewModel.DisplayName), ListSortDirection.Ascending));
        ParametersView.Filter = FilterParameters;
        ParameterGroups = new ObservableCollectionEx<ParameterGroupFilterItemViewModel>(GetParameterGroups());
        SubscribeFilterChanges();
    }

    private void SubscribeFilterChanges()
    {
        foreach (var item in ParameterGroups)
        {
            item.SelectionChanged += ParameterGroupFilterItemOnSelectionChanged;
        }
    }

    private void UnsubscribeFilterChanges()
    {
        foreach (var item in ParameterGroups)
        {
            item.SelectionChanged -= ParameterGroupFilterItemOnSelectionChanged;
        }
    }

    private IEnumerable<BoardParameterViewModel> GetParameters()
    {
        var result = new List<BoardParameterViewModel>();

        var parameters = boardParametersService.GetParameters();

        foreach (var boardParameterDataObject in parameters)
        {
            result.Add(new BoardParameterViewModel(boardParameterDataObject));
        }

        return result;
    }

    private IEnumerable<ParameterGroupFilterItemViewModel> GetParameterGroups()
    {
        var result = new List<ParameterGroupFilterItemViewModel>();

        // Each call replaces parameterGroupFilterAll, the item that IsSelectedGroupFilterAll and
        // the selection handler use. This item is built from a name only, so its ParameterGroup
        // stays at the enum default.
        parameterGroupFilterAll = new ParameterGroupFilterItemViewModel(ParameterGroupFilterItemViewModel.AllFilterParameterText, isSelected: true);
        result.Add(parameterGroupFilterAll);

        // Parameters in the Unknown group get no filter item. The rest are distinct groups ordered
        // by numeric value, so groups 5, 2, 5 give items 2 and 5 after "All".
        var groups = parameters.Where(param => ParameterGroup.Unknown != param.Group)
            .Select(param => param.Group)
            .Distinct()
            .ToList();

        result.AddRange(
            groups.OrderBy(group => (int)group)
                .Select(parameterGroup => new ParameterGroupFilterItemViewModel(parameterGroup, isSelected: true)));

        return result;
    }

    /// <summary>
    /// Checks run in order: non-wrappers are rejected, then the search text must match the display
    /// name or value, then "All" lets everything through. Otherwise the item passes only if a
    /// selected filter item has its group.
    /// </summary>
    private bool FilterParameters(object obj)
    {
        if (!(obj is BoardParameterViewModel parameterWrapper)) return false;

        if (!string.IsNullOrEmpty(SearchText) && !parameterWrapper.GetHasSearchText(SearchText)) return false;

        if (IsSelectedGroupFilterAll) return true;

        if (ParameterGroups != null)
        {
            var groupFilter = ParameterGroups.FirstOrDefault(parameterGroup => parameterGroup.ParameterGroup == parameterWrapper.Group);
            return groupFilter is { IsSelected: true };
        }

        return false;
    }

    private void PlaceParameter()
    {
        // The name is wrapped in single quotes before it is placed.
        PcbHelper.PlaceString("'" + selectedParameter.Name + "'");
    }

    private bool CanPlaceParameter()
    {
        return HasSelectedParameter;
    }

    private void PlaceParameterByShortcut(DataGridCell dataGridCell)
    {
        PlaceParameterCommand.Execute(null);
    }

    /// <summary>
    /// Runs only for a selected cell while either Ctrl key is held at query time, and then follows
    /// the place command's own check.
    /// </summary>
    private bool PlaceParameterByShortcutCanExecute(DataGridCell dataGridCell)
    {
        if (dataGridCell.IsSelected)
        {
            if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
            {
                return PlaceParameterCommand.CanExecute(null);
            }
        }
        return false;
    }

    private void AddParameter()
    {
        // The new parameter starts with an empty value. Its wrapper is added by the ParameterAdded
        // handler, not here.
        boardParametersService.AddParameter(parametersSource, GenerateUniqueName(), string.Empty);
    }

    private bool CanAddParameter()
    {
        IProject project = parametersSource?.GetProject();
        // Adding is off without a source or project, or when the project file name is "Free
        // Documents".
        return project != null && project.DM_ProjectFileName() != "Free Documents";
    }

    /// <summary>
    /// Names are compared without case. With "parameter" and "Parameter1" taken, "Parameter" and
    /// "Parameter1" are both rejected and "Parameter2" is returned.
    /// </summary>
    private string GenerateUniqueName()
    {
        var parameterNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        foreach (var name in parameters.Select(x => x.Name)) parameterNames.Add(name);

        const string baseName = "Parameter";
        var candidate = baseName;
        var i = 1;

        while (parameterNames.Contains(candidate))
        {
            candidate = $"{baseName}{i}";
            i++;
        }

        return candidate;
    }

    /// <summary>
    /// Removal takes two steps: this sets the flag, and Cancel or Remove clears it again.
    /// </summary>
    private void StartRemoveParameter()
    {
        InDeletingProcess = true;
    }

    private void CancelRemoveParameter()
    {
        InDeletingProcess = false;
    }

    private void RemoveParameter()
    {
        // The wrapper leaves the list through the ParameterRemoved handler, not here.
        boardParametersService.RemoveParameter(parametersSource, SelectedParameter.DataObject);
        InDeletingProcess = false;
    }

    private bool CanStartRemoveParameter()
    {
        // Only user-defined parameters can be removed.
        return HasSelectedParameter && SelectedParameter.Group == ParameterGroup.UserDefined;
    }

    private void UpdateFilter()
    {
        CommitEditParametersView();
        ParametersView.Refresh();
    }
    #endregion

    /// <summary>
    /// The selected name and the deselected filter items are captured first, because both lists are
    /// rebuilt below.
    /// </summary>
    public void Reload(IBoardParametersSource source)
    {
        var selectedParameterName = selectedParameter?.Name;
        var unselectedGroups = ParameterGroups?.Where(x => !x.IsSelected)?.ToList() ?? new List<ParameterGroupFilterItemViewModel>();

        parametersSource = source;
        boardParametersService.UpdateParameters(source);

        using (parameters?.DeclareSuppressChangeEventsBlock())
        {
            parameters?.Clear();
            parameters?.AddRange(GetParameters());
        }

        if (parameters != null)
        {
            ParametersView.SortDescriptions.Add(new SortDescription(nameof(BoardParameterViewModel.DisplayName), ListSortDirection.Ascending));
            ParametersView.Filter = FilterParameters;
            CommitEditParametersView();
            ParametersView.Refresh();
        }

        using (parameterGroups.DeclareSuppressChangeEventsBlock())
        {
            // Handlers move from the old items to the new ones, so discarded items no longer drive
            // the filter.
            UnsubscribeFilterChanges();
            parameterGroups.Clear();
            parameterGroups.AddRange(GetParameterGroups());
            SubscribeFilterChanges();
        }

        // Earlier deselection is restored by group. Each new item is selected unless an old
        // deselected item had the same group. Each assignment raises SelectionChanged, so the sync
        // handler runs and refreshes the view.
        if(unselectedGroups.Count > 0)
        {
            var allFilter = parameterGroups.FirstOrDefault(x => x.ParameterGroup == ParameterGroup.Unknown);
            if (allFilter != null)
            {
                allFilter.IsSelected = false;
            }

            foreach (var item in parameterGroups)
            {
                var unselected = unselectedGroups.FirstOrDefault(unselected => unselected.ParameterGroup == item.ParameterGroup);
                item.IsSelected = unselected == null;
            }

        }
        // The selection is found again by name without case, and is null if that parameter is
        // gone. The fields are set directly, so both notifications are raised by hand.
        selectedParameter = parameters?.FirstOrDefault(param => string.Equals(param.Name, selectedParameterName, StringComparison.OrdinalIgnoreCase));
        currentParameter = selectedParameter;

        OnPropertyChanged(nameof(SelectedParameter));
        OnPropertyChanged(nameof(CurrentParameter));
    }

    /// <summary>
    /// Toggling "All" copies its state to every other item, and each of those raises its own event.
    /// Selecting a group selects "All" once every group is selected, and clearing one clears "All".
    /// SetIsSelected changes "All" without raising SelectionChanged, so nothing cascades back.
    /// </summary>
    private void ParameterGroupFilterItemOnSelectionChanged(object sender, EventArgs e)
    {
        if (!(sender is ParameterGroupFilterItemViewModel item)) return;

        if (item.IsGroupFilterAll)
        {
            var others = ParameterGroups.Except(new List<ParameterGroupFilterItemViewModel>() { item });
            foreach (var other in others)
            {
                other.IsSelected = item.IsSelected;
            }
        }
        else if (item.IsSelected)
        {
            var parameterGroupsWithoutAllFilter = ParameterGroups.Except(new List<ParameterGroupFilterItemViewModel>() { parameterGroupFilterAll });
            var all = parameterGroupsWithoutAllFilter.All(parameterGroup => parameterGroup.IsSelected);
            if (all)
            {
                parameterGroupFilterAll.SetIsSelected(true);
            }
        }
        else
        {
            parameterGroupFilterAll.SetIsSelected(false);
        }

        UpdateFilter();
    }

        #region Events Handlers

        private void BoardParametersServiceOnParameterAdded(object sender, BoardParameterDataObject boardParameter)
        {
            // The wrapper is added at once. The refresh and selection are queued at Background
            // priority, so they run after the current dispatcher work.
            var newParameterWrapper = new BoardParameterViewModel(boardParameter);
            parameters.Add(newParameterWrapper);

            Application.Current.Dispatcher.InvokeAsync(() =>
            {
                CommitEditParametersView();
                ParametersView.Refresh();
                SelectedParameter = newParameterWrapper;
            }, DispatcherPriority.Background);
        }

        private void BoardParametersServiceOnParameterRemoved(object sender, BoardParameterDataObject boardParameter)
        {
            // Removal goes by the wrapper whose data object matches the removed one.
            var removedWrapper = parameters.FirstOrDefault(param => Equals(param.DataObject, boardParameter));
            // A removal with no matching wrapper is ignored.
            if (removedWrapper != null) parameters.Remove(removedWrapper);
        }

        private void BoardParametersServiceOnParameterEdited(object sender, BoardParameterDataObject boardParameter)
        {
        }

        #endregion

        #region Interfaces Implementations

        /// <summary>
        /// Runs lazily: group names come first, then each shown parameter's display name and value,
        /// then the place button text. Parameters are limited to selected groups unless "All" is
        /// selected.
        /// </summary>
        public IEnumerable<string> GetSearchableStrings()
        {
            foreach (var item in parameterGroups)
            {
                yield return item.Name;
            }

            var allParameters = IsSelectedGroupFilterAll
                ? parameters
                : parameters.Where(parameter => ParameterGroups.FirstOrDefault(group => group.ParameterGroup == parameter.Group && group.IsSelected) != null);
            
            foreach (var parameter in allParameters)
            {
                yield return parameter.DisplayName;
                yield return parameter.Value;
            }

            yield return Resources.BoardParameters_PlaceButtonText;
        }

        #endregion

        #region Search Text

        public string SearchText
        {
            get => searchText;
            set
            {
                // Every assignment refreshes the view, after any open grid edit is committed.
                Set(ref searchText, value);
                CommitEditParametersView();
                ParametersView.Refresh();
            }
        }

        #endregion

        #region Private CommitEdit

        /// <summary>
        /// A WPF collection view does not allow Refresh while an item edit is open, so the edit is
        /// committed first.
        /// </summary>
        private void CommitEditParametersView()
        {
            if (ParametersView is IEditableCollectionView editableCollectionView && editableCollectionView.IsEditingItem)
            {
                editableCollectionView.CommitEdit();
            }
        }

        #endregion

        #region Members

        private ICommand placeStringCommand;
        private ICommand placeStringByShortcutCommand;
        private ICommand addStringCommand;
        private ICommand startRemoveParameterCommand;
        private ICommand cancelRemoveParameterCommand;
        private ICommand removeStringCommand;
        /// <summary>
        /// Null until the first Reload, which keeps AddParameter disabled until then.
        /// </summary>
        private IBoardParametersSource parametersSource;
        private ObservableCollectionEx<BoardParameterViewModel> parameters;
        private ObservableCollectionEx<ParameterGroupFilterItemViewModel> parameterGroups;
        private ParameterGroupFilterItemViewModel parameterGroupFilterAll;
        private BoardParameterViewModel selectedParameter;
        private BoardParameterViewModel currentParameter;
        private bool inDeletingProcess;
        private string searchText;

        #endregion Members
}

/// <summary>
/// Wraps one parameter data object for the grid. Null or empty text passed to a setter is ignored,
/// but change notification is still raised so the grid shows the kept value again. DisplayName
/// shows Name for editable parameters and the data object's display name otherwise.
/// </summary>
public class BoardParameterViewModel : NotifyPropertyChangedBase
{
    public BoardParameterViewModel(BoardParameterDataObject dataObject)
    {
        DataObject = dataObject;
    }

    public BoardParameterDataObject DataObject { get; }

    public string DisplayName
    {
        get => CanEdit ? Name : DataObject?.DisplayName;
        set
        {
            if (!string.IsNullOrEmpty(value))
            {
                // Writes Name, so both Name and DisplayName are notified.
                DataObject.Name = value;
            }

            OnPropertyChanged(nameof(Name));
            OnPropertyChanged(nameof(DisplayName));
        }
    }

    public string Description => DataObject?.Description;

    public string Name
    {
        get => DataObject.Name;
        set
        {
            if (!string.IsNullOrEmpty(value))
            {
                DataObject.Name = value;
            }
            OnPropertyChanged(nameof(Name));
        }
    }

    public string Value
    {
        get => DataObject.Value;
        set
        {
            if (!string.IsNullOrEmpty(value))
            {
                DataObject.Value = value;
            }

            OnPropertyChanged(nameof(Value));
        }
    }

    public ParameterGroup Group => DataObject.Group;

    public bool CanEdit => DataObject.CanEdit;
        
    public bool GetHasSearchText(string searchText)
    {
        // Both sides are lowercased, so "VIA" matches a value containing "via".
        return DisplayName.ToLowerInvariant().Contains(searchText.ToLowerInvariant()) ||
               Value.ToLowerInvariant().Contains(searchText.ToLowerInvariant());
    }
}

/// <summary>
/// One group filter entry. The group constructor gets its name from the converter, and the name
/// constructor builds the "All" entry.
/// </summary>
public class ParameterGroupFilterItemViewModel : NotifyPropertyChangedBase
{
    public const string AllFilterParameterText = "All";
    private static readonly ParameterGroupToStringConverter ParameterGroupToStringConverter = new();

    private bool isSelected;
        
    public ParameterGroupFilterItemViewModel(ParameterGroup parameterGroup, bool isSelected)
    {
        ParameterGroup = parameterGroup;
        // This raises SelectionChanged, but nothing is subscribed yet at construction.
        IsSelected = isSelected;
        Name = (string)ParameterGroupToStringConverter.Convert(parameterGroup, null, null, null);
    }

    public ParameterGroupFilterItemViewModel(string name, bool isSelected)
    {
        Name = name;
        IsSelected = isSelected;
    }

    public event EventHandler SelectionChanged;

    public ParameterGroup ParameterGroup { get; }
    public string Name { get; }
    public string AutomationId => Name;
    /// <summary>
    /// The "All" entry is recognized only by its exact name text.
    /// </summary>
    public bool IsGroupFilterAll => Name.Equals(AllFilterParameterText, StringComparison.Ordinal);

    public bool IsSelected
    {
        get => isSelected;
        set
        {
            Set(ref isSelected, value);
            // Raised on every assignment, even when the value does not change.
            OnSelectionChanged();
        }
    }

    /// <summary>
    /// Updates the value and notifies bindings of IsSelected, but raises no SelectionChanged.
    /// </summary>
    public void SetIsSelected(bool value)
    {
        Set(ref isSelected, value, nameof(IsSelected));
    }

    protected virtual void OnSelectionChanged()
    {
        SelectionChanged?.Invoke(this, EventArgs.Empty);
    }
}
