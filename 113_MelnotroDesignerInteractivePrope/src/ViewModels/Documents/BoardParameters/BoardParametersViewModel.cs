/*
 * Presents a board's parameters as a sorted, group-filtered list and drives placing, adding and
 * two-step removal of them. Parameters come from the service, wrapped and held in an observable
 * collection whose default collection view sorts by DisplayName and filters through group
 * checkboxes headed by an "All" item. Service events add or remove wrappers as changes happen.
 * Reload swaps the source, rebuilds both collections and restores the previous selection and
 * unchecked groups. The constructor runs Init, which creates ParametersView and parameterGroups;
 * Reload uses both.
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
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Wrappers;
using DevExpress.XtraPrinting.Native;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.ViewModels.Documents.BoardParameters
{
    public class BoardParametersViewModel : NotifyPropertyChangedBase
    {
        /// <summary>
        /// Created by the constructor, which subscribes to its added, edited and removed events
        /// before Init first reads parameters from it.
        /// </summary>
        private readonly IBoardParametersService boardParametersService;
        
        #region Commands

        private ICommand placeStringCommand;
        private ICommand placeStringByShortcutCommand;
        private ICommand addStringCommand;
        private ICommand startRemoveParameterCommand;
        private ICommand cancelRemoveParameterCommand;
        private ICommand removeStringCommand;

        #endregion

        #region Data

        /// <summary>
        /// Stays null until the first Reload, so CanAddParameter returns false until then.
        /// </summary>
        private IBoardParametersSource parametersSource;
        private ObservableCollectionEx<BoardParameterWrapper> parameters;
        private ObservableCollectionEx<ParameterGroupFilterItem> parameterGroups;
        /// <summary>
        /// Recreated on every GetParameterGroups call, so it always refers to the "All" item in the
        /// current ParameterGroups.
        /// </summary>
        private ParameterGroupFilterItem parameterGroupFilterAll;
        private BoardParameterWrapper selectedParameter;
        private BoardParameterWrapper currentParameter;
        /// <summary>
        /// First step of a two-step delete: StartRemoveParameter sets it, and CancelRemoveParameter
        /// or RemoveParameter clears it.
        /// </summary>
        private bool inDeletingProcess;
        #endregion

        #region Constructors

        public BoardParametersViewModel()
        {
            boardParametersService = new BoardParametersService();
            boardParametersService.ParameterAdded += BoardParametersServiceOnParameterAdded;
            boardParametersService.ParameterEdited += BoardParametersServiceOnParameterEdited;
            boardParametersService.ParameterRemoved += BoardParametersServiceOnParameterRemoved;
            
            Init();
        }

        #endregion

        #region Properties

        public ICollectionView ParametersView { get; private set; }
        

        public bool InDeletingProcess
        {
            get { return inDeletingProcess; }
            set { Set(ref inDeletingProcess, value); }
        }

        public BoardParameterWrapper SelectedParameter
        {
            get { return selectedParameter; }
            set { Set(ref selectedParameter, value); }
        }

        public BoardParameterWrapper CurrentParameter
        {
            get { return currentParameter; }
            set
            {
                // A null assignment, such as a binding clearing its value, falls back to the
                // selected parameter instead of leaving this empty.
                if (value == null)
                    Set(ref currentParameter, selectedParameter);
                else
                    Set(ref currentParameter, value);
            }
        }

        public bool HasSelectedParameter => SelectedParameter != null;

        public ObservableCollectionEx<ParameterGroupFilterItem> ParameterGroups
        {
            get { return parameterGroups; }
            set { Set(ref parameterGroups, value); }
        }

        /// <summary>
        /// False before the group list is built, when the "All" item does not exist yet.
        /// </summary>
        public bool IsSelectedGroupFilterAll 
            => parameterGroupFilterAll != null && parameterGroupFilterAll.IsSelected;
        #endregion

        #region Commands

        public ICommand PlaceParameterCommand
        {
            get
            {
                // Each command is created on first read and reused afterwards.
                return placeStringCommand ?? (placeStringCommand =
                           new SimpleCommand(PlaceParameter, CanPlaceParameter));
            }
        }

        public ICommand AddParameterCommand
        {
            get
            {
                return addStringCommand ??
                       (addStringCommand = new SimpleCommand(AddParameter, CanAddParameter));
            }
        }

        public ICommand PlaceParameterByShortcutCommand
        {
            get
            {
                // Takes the DataGridCell that triggered it, so the Ctrl-key check can also require
                // that the cell is selected.
                return placeStringByShortcutCommand ??
                       (placeStringByShortcutCommand =
                           new RelayCommand<DataGridCell>(PlaceParameterByShortcut, PlaceParameterByShortcutCanExecute));
            }
        }

        public ICommand StartRemoveParameterCommand
        {
            get
            {
                return startRemoveParameterCommand ??
                       (startRemoveParameterCommand =
                           new SimpleCommand(StartRemoveParameter, CanStartRemoveParameter));
            }
        }

        public ICommand CancelRemoveParameterCommand
        {
            get
            {
                return cancelRemoveParameterCommand ??
                       (cancelRemoveParameterCommand =
                           new SimpleCommand(CancelRemoveParameter));
            }
        }

        public ICommand RemoveParameterCommand
        {
            get
            {
                return removeStringCommand ??
                       (removeStringCommand = new SimpleCommand(RemoveParameter));
            }
        }

        #endregion

        #region Init

        private void Init()
        {
            // Runs in the constructor, before any Reload, so it lists whatever the new service
            // returns before it is given a source.
            parameters = new ObservableCollectionEx<BoardParameterWrapper>(GetParameters());
            ParametersView = CollectionViewSource.GetDefaultView(parameters);
            ParametersView.SortDescriptions.Add(
                new SortDescription(nameof(BoardParameterWrapper.DisplayName), ListSortDirection.Ascending));
            ParametersView.Filter = FilterParameters;

            // Has to come after parameters is filled, because GetParameterGroups derives the group
            // list from it.
            ParameterGroups = new ObservableCollectionEx<ParameterGroupFilterItem>(GetParameterGroups());
            SubscribeFilterChanges();
        }

        /// <summary>
        /// Paired with UnsubscribeFilterChanges around every rebuild of ParameterGroups, so
        /// discarded items do not keep calling the handler.
        /// </summary>
        private void SubscribeFilterChanges()
        {
            foreach (var filterItem in ParameterGroups)
            {
                filterItem.SelectionChanged += ParameterGroupFilterItemOnSelectionChanged;
            }
        }

        private void UnsubscribeFilterChanges()
        {
            foreach (var filterItem in ParameterGroups)
            {
                filterItem.SelectionChanged -= ParameterGroupFilterItemOnSelectionChanged;
            }
        }
        #endregion

        #region GetCollections

        private IEnumerable<BoardParameterWrapper> GetParameters()
        {
            var result = new List<BoardParameterWrapper>();
            foreach (var parameter in boardParametersService.GetParameters())
            {
                result.Add(new BoardParameterWrapper(parameter));
            }
            return result;
        }
        
        private IEnumerable<ParameterGroupFilterItem> GetParameterGroups()
        {
            var result = new List<ParameterGroupFilterItem>();

            // The "All" item and each group item start selected, so a fresh list shows every
            // parameter.
            parameterGroupFilterAll = new ParameterGroupFilterItem("All", true);
            result.Add(parameterGroupFilterAll);

            // The Default group gets no checkbox, so its parameters pass FilterParameters only
            // while "All" is selected.
            var groups = parameters
                .Where(param => param.Group != ParameterGroup.Default)
                .Select(param => param.Group)
                .Distinct()
                .ToList();

            // One item per distinct group, ordered by the enum's numeric value rather than by
            // name.
            result.AddRange(groups.OrderBy(group => (int)group).Select(parameterGroup => new ParameterGroupFilterItem(parameterGroup, true)));

            return result;
        }

        #endregion

        #region FilterMethods

        /// <summary>
        /// Any parameter passes while "All" is selected. Otherwise a parameter passes only if an
        /// item for its group exists and is checked. Objects that are not wrappers are rejected.
        /// </summary>
        private bool FilterParameters(object obj)
        {
            if (IsSelectedGroupFilterAll)
                return true;
            if (ParameterGroups != null)
            {
                var parameterWrapper = obj as BoardParameterWrapper;
                if (parameterWrapper != null)
                {
                    var filterItem = ParameterGroups.FirstOrDefault(parameterGroup => 
                        parameterGroup.ParameterGroup == parameterWrapper.Group);
                    return filterItem != null && filterItem.IsSelected;
                }
            }
            
            return false;
        }
        #endregion

        #region CommandMethods

        private void PlaceParameter()
        {
            // Places the parameter name wrapped in single quotes, for example 'Parameter1'.
            PcbHelper.PlaceString($@"'{selectedParameter.Name}'");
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
        /// True only for a selected cell while either Ctrl key is held, and then only if placing is
        /// otherwise allowed.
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
            boardParametersService.AddParameter(parametersSource, GenerateUniqueName(), string.Empty);
        }

        private bool CanAddParameter()
        {
            var project = parametersSource?.GetProject();
            // Adding needs a project from the source whose file name is not "Free Documents".
            return project != null && project.DM_ProjectFileName() != "Free Documents";
        }

        /// <summary>
        /// Tries the bare base name first, then appends 1, 2 and so on, comparing
        /// case-insensitively. With "Parameter" and "parameter1" present it tries "Parameter", then
        /// "Parameter1", and returns "Parameter2".
        /// </summary>
        private string GenerateUniqueName()
        {
            var uniqueNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (var name in parameters.Select(x => x.Name))
            {
                uniqueNames.Add(name);
            }

            var paramNameBase = "Parameter";
            var newName = paramNameBase;
            var number = 1;
            while (uniqueNames.Contains(newName))
            {
                newName = $"{paramNameBase}{number}";
                number++;
            }

            return newName;
        }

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
            // The list itself changes only in the ParameterRemoved handler, not here.
            boardParametersService.RemoveParameter(parametersSource, SelectedParameter.DataObject);
            InDeletingProcess = false;
        }

        private bool CanStartRemoveParameter()
        {
            // Only user-defined parameters can be removed.
            return HasSelectedParameter && (SelectedParameter.Group == ParameterGroup.UserDefined);
        }
        #endregion

        private void UpdateFilter()
        {
            ParametersView.Refresh();
        }

        public void Reload(IBoardParametersSource source)
        {
            // Captured before the rebuild, because the wrappers and filter items are replaced.
            // Both are matched again afterwards by value, the name and the ParameterGroup.
            var selectedParameterName = selectedParameter?.Name;
            var unselectedGroupFilter = ParameterGroups?.Where(x => !x.IsSelected)?.ToList() ?? new List<ParameterGroupFilterItem>();
            
            parametersSource = source;
            boardParametersService.UpdateParameters(source);
            
            if (parameters != null)
            {
                // Suppressing change events turns the clear-and-refill into one step, followed by
                // an explicit Refresh of the view.
                using (parameters.DeclareSuppressChangeEventsBlock())
                {
                    parameters.Clear();
                    parameters.AddRange(GetParameters());
                }

                ParametersView.SortDescriptions.Add(
                    new SortDescription(nameof(BoardParameterWrapper.DisplayName), ListSortDirection.Ascending));
                ParametersView.Filter = FilterParameters;
                ParametersView.Refresh();
            }

            // Handlers are detached from the old items before Clear and attached to the new ones
            // after AddRange.
            using (parameterGroups.DeclareSuppressChangeEventsBlock())
            {
                UnsubscribeFilterChanges();
                parameterGroups.Clear();
                parameterGroups.AddRange(GetParameterGroups());
                SubscribeFilterChanges();
            }
            
            // Restores the user's unchecked groups: a new item stays selected unless an unchecked
            // item with the same ParameterGroup existed before. Groups new to this board therefore
            // come back selected.
            if (unselectedGroupFilter.Count > 0)
            {
                var groupFilter = parameterGroups.FirstOrDefault(x => x.ParameterGroup == ParameterGroup.Default);
                if (groupFilter != null)
                {
                    groupFilter.IsSelected = false;
                }
                
                foreach (var item in parameterGroups)
                {
                    var isSelected = unselectedGroupFilter.FirstOrDefault(unselected =>
                        unselected.ParameterGroup == item.ParameterGroup) == null;
                    item.IsSelected = isSelected;
                }
            }

            // The selection is found again by name, case-insensitively, and becomes null if that
            // parameter is gone. Backing fields are set directly, so CurrentParameter's null
            // fallback is bypassed and both notifications are raised explicitly.
            selectedParameter = parameters?.FirstOrDefault(param =>
                string.Equals(param.Name, selectedParameterName, StringComparison.OrdinalIgnoreCase));
            currentParameter = selectedParameter;
            
            OnPropertyChanged(nameof(SelectedParameter));
            OnPropertyChanged(nameof(CurrentParameter));
        }

        /// <summary>
        /// Keeps "All" consistent with the group items. Toggling "All" copies its state to every
        /// other item. Unchecking any group clears "All". Checking a group re-checks "All" once
        /// every other item is checked. The view is then refreshed.
        /// </summary>
        private void ParameterGroupFilterItemOnSelectionChanged(object sender, EventArgs e)
        {
            if (!(sender is ParameterGroupFilterItem senderFilterItem))
            {
                return;
            }

            if (senderFilterItem.IsGroupFilterAll)
            {
                var items = parameterGroups.Exclude(senderFilterItem);
                foreach (var item in items)
                {
                    item.IsSelected = senderFilterItem.IsSelected;
                }
            }
            else
            {
                if (senderFilterItem.IsSelected)
                {
                    var allOtherItemsAreIsSelected =
                        parameterGroups.Exclude(parameterGroupFilterAll).All(parameterGroup => parameterGroup.IsSelected);
                    if (allOtherItemsAreIsSelected)
                        parameterGroupFilterAll.SetIsSelected(true);
                }
                else
                {
                    parameterGroupFilterAll.SetIsSelected(false);
                }
            }
            UpdateFilter();
        }

        #region ServiceEventHandlers

        private void BoardParametersServiceOnParameterAdded(object sender,
            BoardParameterDataObject boardParameter)
        {
            var newParameterWrapper = new BoardParameterWrapper(boardParameter);
            parameters.Add(newParameterWrapper);
            // Refresh and selection run later at Background priority on the UI dispatcher, after
            // the higher-priority work queued before them.
            Application.Current.Dispatcher.InvokeAsync(() =>
            { 
                ParametersView.Refresh();
                SelectedParameter = newParameterWrapper;
            }, DispatcherPriority.Background);
        }

        private void BoardParametersServiceOnParameterRemoved(object sender, 
            BoardParameterDataObject boardParameter)
        {
            // List removal matches on the wrapper's Equals, since a new wrapper instance is passed
            // rather than the one held in the list.
            parameters.Remove(new BoardParameterWrapper(boardParameter));
        }

        private void BoardParametersServiceOnParameterEdited(object sender,
            BoardParameterDataObject boardParameter)
        {
        }

        #endregion
    }
}
