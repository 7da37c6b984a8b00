/*
 * Drives a health-check panel for a PCB board. It wraps the service's check categories, shows them
 * in a grouped, filterable collection view, and runs checks for one category or for all of them.
 * The constructor calls Init, which sets up the service with the board and the begin/end
 * callbacks, records the board and layer-stack state ids, wraps the categories, subscribes to
 * their enable changes and builds the view. A run sets CheckInProgress, awaits categories one by
 * one, and in finally calls EndChecking, which stores new state ids and re-raises notifications.
 * Most properties are computed from the category list and the stored ids, so every change is
 * followed by explicit OnPropertyChanged calls for the dependent names.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using Melnotro.Controls.Wpf;
using Melnotro.Controls.Wpf.Dialogs;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.DataObjects.Documents;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.DataObjects.Documents.HealthCheckDataObjects;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Enums.HealthCheck;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Services;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Wrappers;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Views.HealthCheck;
using RT_Workspace;
using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.ViewModels.Documents
{
    public partial class HealthCheckViewModel : NotifyPropertyChangedBase, IDisposable
    {
        /// <summary>
        /// Created in the constructor rather than passed in; board access, check runs, clearing and
        /// fixing all go through this one instance.
        /// </summary>
        private readonly IHealthCheckService healthCheckService;
        /// <summary>
        /// May be null; every tracking call uses ?. so analytics is skipped when absent.
        /// </summary>
        private readonly IAnalyticsService analyticsService;
        /// <summary>
        /// Assigned once in Init; CountIssues, HasEnabledCategories, IsEnabledAllCategories and
        /// WarningLevel enumerate it on every read.
        /// </summary>
        private IEnumerable<HealthCheckCategoryWrapper> categories;
        private bool showIssuesOnly;
        private HealthCheckCategoryWrapper selectedCategory;
        private HealthCheckIssueDataObject selectedIssue;
        private bool checkInProgress;
        private bool isCheckError;
        private string notificationMessage;
        private HealthCheckStatusBar.StatusBarType statusBarType;
        /// <summary>
        /// Snapshots taken in Init and after each run; ResultsOutdated compares them with live
        /// values, and both getters yield 0 when there is no board.
        /// </summary>
        private uint lastPcbStateId;
        private int lastPcbLayerStackStateId;

        public HealthCheckViewModel(IPCB_Board board, Action<Action> undoRedoExecutor, IAnalyticsService analyticsService)
        {
            healthCheckService = new HealthCheckService();
            this.analyticsService = analyticsService;

            // Must run after both service fields are assigned, because SetUp receives
            // analyticsService and GetCategories queries healthCheckService.
            Init(board, undoRedoExecutor);
        }

        public void Dispose()
        {
            // Wrappers are disposed first, then the enable-change handler is removed from the same
            // list.
            foreach (var category in categories)
            {
                category.Dispose();
            }
            UnSubscribeIsEnabledCategoryChanged();
        }

        #region Properties

        public ICollectionView CategoriesView { get; private set; }

        public bool CheckInProgress
        {
            get { return checkInProgress; }
            set
            {
                // There is no equality check, so every assignment notifies, including the two
                // visibility properties that read CheckInProgress.
                checkInProgress = value;
                OnPropertyChanged("CheckInProgress");
                OnPropertyChanged("IsVisibleIssuesDataGrid");
                OnPropertyChanged("IsVisibleIssuesGroup");
            }
        }

        /// <summary>
        /// Returns whether the board state and the layer stack state have been changed since the last health check run.
        /// </summary>
        public bool ResultsOutdated
        {
            // Either id differing makes results stale; with no board both sides read 0, so results
            // count as current only if the stored ids were also 0.
            get { return lastPcbStateId != GetBoardStateId() || lastPcbLayerStackStateId != GetLayerStackStateId(); }
        }

        public bool IsCheckError
        {
            get { return isCheckError; }
            set
            {
                // Refreshes the status bar so the error message appears; CheckCategory assigns
                // this after each enabled category, so in a check-all the last enabled category's
                // status is what remains.
                isCheckError = value;
                OnPropertyChanged("IsCheckError");
                UpdateStatusBar();
            }
        }

        public bool ShowIssuesOnly
        {
            get { return showIssuesOnly; }
            set
            {
                // Skips regrouping and refreshing when the value is unchanged.
                if (showIssuesOnly.Equals(value))
                {
                    return;
                }
                showIssuesOnly = value;
                OnPropertyChanged("ShowIssuesOnly");
                // Grouping is changed before Refresh so the rebuilt view uses the new grouping and
                // reapplies FilterCategories.
                UpdateGroupCategories();
                CategoriesView.Refresh();
            }
        }

        public HealthCheckCategoryWrapper SelectedCategory
        {
            get { return selectedCategory; }
            // Routed through SelectCategory so the selection-dependent visibility properties are
            // re-raised.
            set { SelectCategory(value); }
        }

        public HealthCheckIssueDataObject SelectedIssue
        {
            get { return selectedIssue; }
            // SelectIssue also acts on the board and shows the issue's details.
            set { SelectIssue(value); }
        }

        public HealthCheckStatusBar.StatusBarType StatusBarType
        {
            get { return statusBarType; }
            set
            {
                statusBarType = value;
                OnPropertyChanged("StatusBarType");
            }
        }

        public string NotificationMessage
        {
            get { return notificationMessage; }
            set
            {
                notificationMessage = value;
                OnPropertyChanged("NotificationMessage");
            }
        }

        public bool? IsEnabledAllCategories
        {
            get
            {
                // Three-state value: the shared value when all categories agree, null when mixed,
                // false with no categories; enabled flags true, false, true give null.
                HealthCheckCategoryWrapper firstCategory = categories.FirstOrDefault();
                if (firstCategory == null)
                {
                    return false;
                }
                return categories.All(category => category.IsEnabled == firstCategory.IsEnabled)
                    ? firstCategory.IsEnabled
                    : (bool?) null;
            }
            set
            {
                // A null value changes no category but still re-raises notifications so bound
                // views re-read the computed value.
                if (value.HasValue)
                {
                    SetIsEnabledForAllCategories(value.Value);
                }
                UpdatePropertiesForIsEnabledAllCategories();
                UpdateCountIssuesProperties();
                UpdateSelectedCategoryProperties();
            }
        }

        public bool IsVisibleShowIssuesOnly
        {
            // Hidden during a run and when no issues are counted.
            get { return !CheckInProgress && CountIssues > 0; }
        }

        public int CountIssues
        {
            // Sum of each wrapper's Count; counts 2, 0 and 3 give 5.
            get { return categories.Sum(categoryViewModel => categoryViewModel.Count); }
        }

        public bool HasIssues
        {
            get { return CountIssues > 0; }
        }

        public WarningLevelForSorting WarningLevel
        {
            get { return GetWarningLevel(); }
        }

        public bool HasSelectedCategory
        {
            get { return SelectedCategory != null; }
        }

        public bool IsVisibleIssuesGroup
        {
            get { return HasSelectedCategory && !CheckInProgress; }
        }

        public bool HasIssuesForSelectedCategory
        {
            get { return SelectedCategory != null && SelectedCategory.Issues != null && SelectedCategory.Issues.Count > 0; }
        }

        public bool IsVisibleIssuesDataGrid
        {
            get { return HasIssuesForSelectedCategory && !CheckInProgress; }
        }

        public bool IsVisibleNotificationPanel
        {
            // Shown only when some category is enabled and the results are stale or the last check
            // failed.
            get { return HasEnabledCategories && (ResultsOutdated || IsCheckError); }
        }

        public bool HasEnabledCategories
        {
            get { return categories.Any(categoryWrapper => categoryWrapper.IsEnabled); }
        }

        #endregion

        #region Commands

        private SimpleCommand runHealthCheckAllCommand;
        private SimpleCommand runHealthCheckForCategoryCommand;
        private ICommand fixIssuesCommand;

        public SimpleCommand RunHealthCheckAllCommand
        {
            get
            {
                // Created lazily and cached, so RaiseCanExecuteChanged in EndChecking reaches the
                // same instance callers already hold.
                return runHealthCheckAllCommand ?? (runHealthCheckAllCommand = new SimpleCommand(
                    async () => { await RunHealthCheckAsync(null); },
                    CanRunHealthCheckAll));
            }
        }

        public SimpleCommand RunHealthCheckForCategoryCommand
        {
            get
            {
                // SelectedCategory is read at execution time; the can-execute check does not
                // require enabled categories because the run enables the selected one.
                return runHealthCheckForCategoryCommand ?? (runHealthCheckForCategoryCommand = new SimpleCommand(
                    async () => { await RunHealthCheckAsync(SelectedCategory); },
                    CanRunHealthCheck));
            }
        }

        public ICommand FixIssuesCommand
        {
            get { return fixIssuesCommand ?? (fixIssuesCommand = new SimpleCommand(FixIssues, CanFixIssues)); }
        }

        private ICommand focusOnIssueAgainCommand;

        public ICommand FocusOnIssueAgainCommand
        {
            // Enabled only for the issue that is currently selected; executing repeats
            // ShowIssueDetails for it.
            get { return focusOnIssueAgainCommand ?? (focusOnIssueAgainCommand = new RelayCommand<HealthCheckIssueDataObject>(ShowIssueDetails, CanFocusOnIssueAgain)); }
        }

        #endregion

        #region Implemantation

        private void Init(IPCB_Board board, Action<Action> undoRedoExecutor)
        {
            // Besides the board and undo/redo executor, the service receives BeginChecking and
            // EndChecking as callbacks.
            healthCheckService.SetUp(board, undoRedoExecutor, BeginChecking, EndChecking, analyticsService);
            // Taking ids before any check makes ResultsOutdated false until the board or layer
            // stack changes.
            UpdateBoardStateId();
            // The list must exist before subscribing and creating the view, since both read this
            // field.
            categories = GetCategories();
            SubscribeIsEnabledCategoryChanged();
            CategoriesView = CollectionViewSource.GetDefaultView(categories);
            UpdateGroupCategories();
            // Grouping is applied before the filter is attached.
            CategoriesView.Filter = FilterCategories;
            // Computed only after categories exist, because HasEnabledCategories enumerates them.
            UpdateStatusBar();
        }

        public void UpdateIssuesDescriptions()
        {
            foreach (var healthCheckCategory in categories)
            {
                healthCheckCategory.UpdateIssuesDescriptions();
            }
        }

        public void UpdateBoardStateId()
        {
            lastPcbStateId = GetBoardStateId();
            lastPcbLayerStackStateId = GetLayerStackStateId();
        }

        private bool FilterCategories(object obj)
        {
            var viewModel = obj as HealthCheckCategoryWrapper;
            // Non-wrapper items are rejected; with ShowIssuesOnly set, categories without issues
            // are hidden.
            return viewModel != null && (!ShowIssuesOnly || viewModel.HasIssues);
        }

        /// <summary>
        /// Runs the health check on <paramref name="currentCategory"/> asynchronously.
        /// </summary>
        /// <param name="currentCategory">The category to run the HealthCheck for.
        /// If <c>null</c>, the HealthCheck will run for all the enabled categories.</param>
        private async Task RunHealthCheckAsync(HealthCheckCategoryWrapper currentCategory)
        {
            try
            {
                // The finally block guarantees EndChecking, so CheckInProgress is reset even if a
                // check throws.
                BeginChecking();
                if (currentCategory != null)
                {
                    // The feature name drops spaces, so a category named "Via Stitching" is
                    // tracked as "ViaStitching.Check".
                    analyticsService?.TrackRawFeature("PCB.HCM", currentCategory.Name.Replace(" ", "") + ".Check");
                    // Enabling first keeps CheckCategory from taking its clear-issues branch for a
                    // disabled category.
                    if (!SelectedCategory.IsEnabled)
                    {
                        SelectedCategory.SetIsEnabled(true);
                    }
                    await CheckCategory(currentCategory);
                    return;
                }
                analyticsService?.TrackRawFeature("PCB.HCM", "CheckAll");
                // Categories run sequentially, each awaited before the next; disabled ones only
                // have their issues cleared.
                foreach (var category in categories)
                {
                    await CheckCategory(category);
                }
            }
            finally
            {
                EndChecking();
            }
        }

        private void EndChecking()
        {
            // The flag is cleared first so the visibility properties raised below read the
            // finished state.
            CheckInProgress = false;
            // Results now count as current for the board state at the end of the run.
            UpdateBoardStateId();
            UpdateStatusBar();
            UpdateCategoriesView();

            UpdateCountIssuesProperties();
            UpdateSelectedCategoryProperties();
            OnPropertyChanged("WarningLevel");
            OnPropertyChanged("IsVisibleNotificationPanel");
            // CheckInProgress changed, so the check-all command's availability is re-evaluated.
            RunHealthCheckAllCommand.RaiseCanExecuteChanged();
        }

        private void BeginChecking()
        {
            CheckInProgress = true;
            OnPropertyChanged("IsVisibleShowIssuesOnly");
            UpdateStatusBar();
        }

        /// <summary>
        /// Runs the health check on <paramref name="category"/> asynchronously.
        /// </summary>
        /// <param name="category">The HealthCheck category wrapper to run the check for.</param>
        private async Task CheckCategory(HealthCheckCategoryWrapper category)
        {
            // A disabled category has its issues cleared by description id; its error flag and the
            // view-level IsCheckError are left untouched.
            if (!category.IsEnabled)
            {
                healthCheckService.ClearIssuesForCategory(category.Description.Id);
                return;
            }
            // The error flag is reset and InProgress set around the awaited run; only
            // CheckStatus.Failed counts as an error.
            category.IsCheckError = false;
            category.InProgress = true;
            CheckStatus checkStatus = await healthCheckService.RunCheckForCategoryAsync(category.DataObject);
            category.InProgress = false;
            var checkError = (checkStatus == CheckStatus.Failed);
            category.IsCheckError = checkError;
            IsCheckError = checkError;
        }

        private bool CanRunHealthCheckAll()
        {
            return !CheckInProgress && HasEnabledCategories;
        }

        private bool CanRunHealthCheck()
        {
            return !CheckInProgress;
        }

        private void FixIssues()
        {
            HealthCheckCategoryDataObject categoryDataObject = SelectedCategory.DataObject;
            // Fixes that remove objects need a Yes in the confirmation dialog, and any other
            // answer returns with no change; other fixes run without a prompt.
            if (categoryDataObject.IsFixViaRemoving && Melnotro.Controls.Wpf.Dialogs.MessageBox.Show(
                        Resources.HealthCheck_DeleteConfirmation_Title,
                        Resources.HealthCheck_DeleteConfirmation_Message,
                        MessageBoxImage.Exclamation,
                        DialogButtons.YesNo,
                        default(DialogButtons)) != DialogResult.Yes)
            {
                return;
            }
            healthCheckService.FixIssues(categoryDataObject);
            // Counts, warning level and the view are re-read after the fix, so the filter can hide
            // a category whose issues are gone.
            UpdateCountIssuesProperties();
            OnPropertyChanged("WarningLevel");
            OnPropertyChanged("IsVisibleIssuesDataGrid");
            UpdateCategoriesView();
            UpdateStatusBar();
        }

        private bool CanFixIssues()
        {
            // Requires a selected category that supports fixing and still has issues.
            return SelectedCategory != null &&
                SelectedCategory.CanFixed &&
                SelectedCategory.HasIssues;
        }

        /// <summary>
        /// Updates <see cref="HealthCheckStatusBar.StatusBarType"/> by current state.
        /// </summary>
        public void UpdateStatusBar()
        {
            // Reset to None first; it stays None when no category is enabled.
            StatusBarType = HealthCheckStatusBar.StatusBarType.None;

            if (!HasEnabledCategories)
            {
                return;
            }

            if (ResultsOutdated || IsCheckError)
            {
                // When results are stale and the check also failed, the error message wins because
                // it is assigned last.
                StatusBarType = HealthCheckStatusBar.StatusBarType.NotificationWithAction;
            }
            switch (StatusBarType)
            {
                case HealthCheckStatusBar.StatusBarType.NotificationWithAction:
                    if (ResultsOutdated)
                    {
                        NotificationMessage = Resources.HealthCheck_ResultsOutdated;
                        OnPropertyChanged("IsVisibleNotificationPanel");
                    }
                    if (IsCheckError)
                    {
                        NotificationMessage = Resources.HealthCheck_ProcessNotCompleted;
                    }
                    break;
                // For None the previous NotificationMessage is left as it was.
                default:
                    return;
            }
        }

        /// <summary>
        /// Re-derives the status bar, view, issue descriptions, counts and enable-all properties
        /// without running any check.
        /// </summary>
        public void Reload()
        {
            UpdateStatusBar();
            UpdateCategoriesView();
            UpdateIssuesDescriptions();
            UpdateCountIssuesProperties();
            UpdatePropertiesForIsEnabledAllCategories();
        }

        private void UpdateGroupCategories()
        {
            // Categories are grouped by GroupOrderIndex when all are shown, and listed flat when
            // only issues are shown; the Any check prevents adding a duplicate group description.
            if (ShowIssuesOnly)
            {
                CategoriesView.GroupDescriptions.Clear();
            }
            else if (!CategoriesView.GroupDescriptions.Any())
            {
                CategoriesView.GroupDescriptions.Add(new PropertyGroupDescription("GroupOrderIndex"));
            }
        }
        
        private void UpdateCategoriesView()
        {
            CategoriesView.Refresh();
        }

        private List<HealthCheckCategoryWrapper> GetCategories()
        {
            // Categories are bucketed by GroupName, and each bucket gets one index in dictionary
            // enumeration order: groups A with two categories and B with one give indexes 0, 0 and
            // 1.
            var groups = new Dictionary<string, List<HealthCheckCategoryDataObject>>();
            var categoryViewModels = new List<HealthCheckCategoryWrapper>();
            IEnumerable<HealthCheckCategoryDataObject> categories = healthCheckService.GetCategories();
            foreach (var category in categories)
            {
                var groupName = category.Description.GroupName;
                if (!groups.ContainsKey(groupName))
                {
                    groups.Add(groupName, new List<HealthCheckCategoryDataObject>());
                }
                groups[groupName].Add(category);
            }

            var index = 0;
            foreach (var pair in groups)
            {
                // AddRange enumerates the deferred Select immediately, so each lambda reads index
                // before the following increment.
                categoryViewModels.AddRange(pair.Value.Select(category => WrapCategory(category, index)));
                index++;
            }
            return categoryViewModels;
        }
        
        private void SelectCategory(HealthCheckCategoryWrapper newSelectedCategory)
        {
            // There is no equality check; reassigning the same category still raises all selection
            // notifications.
            selectedCategory = newSelectedCategory;
            UpdateSelectedCategoryProperties();
        }

        private void SelectIssue(HealthCheckIssueDataObject newSelectedIssue)
        {
            var oldSelectedIssue = selectedIssue;
            selectedIssue = newSelectedIssue;
            OnPropertyChanged("SelectedIssue");
            var hadSelectedIssue = oldSelectedIssue != null;
            // The highlight call is made only when an issue was selected before, and only when the
            // service returns a board.
            if (hadSelectedIssue)
            {
                healthCheckService.GetBoard()?.SetState_Navigate_HighlightObjectList(default(THighlightMethodSet), true);
            }

            // Also runs for a null issue, which ShowIssueDetails ignores.
            ShowIssueDetails(selectedIssue);
        }

        private bool CanFocusOnIssueAgain(HealthCheckIssueDataObject issue)
        {
            // Equals ties the command to the currently selected issue row only.
            return SelectedIssue != null && SelectedIssue.Equals(issue);
        }

        /// <summary>
        /// Shows the details of the given HealthCheck issue.
        /// </summary>
        /// <param name="issue">The HealthCheck issue to show the details for.</param>
        private void ShowIssueDetails(HealthCheckIssueDataObject issue)
        {
            // Reads SelectedCategory.DataObject, so a non-null issue relies on a category being
            // selected; cross-probing happens only when that category allows it.
            if (issue != null && SelectedCategory.DataObject.CanCrossProbe)
            {
                healthCheckService.ShowIssueDetails(issue);
            }
        }

        /// <summary>
        /// Returns the state ID of the current board on the workspace.
        /// </summary>
        /// <returns>The workspace state ID.</returns>
        private uint GetBoardStateId()
        {
            // The state id needs the extended board interface; a missing board or another board
            // type yields 0.
            var board = healthCheckService.GetBoard() as IPCB_BoardEx;
            return board?.GetState_StateId() ?? 0;
        }

        /// <summary>
        /// Returns the state ID of the current layer stack state on the workspace.
        /// </summary>
        /// <returns>The layer stack state ID.</returns>
        private int GetLayerStackStateId()
        {
            var board = healthCheckService.GetBoard();
            // Yields 0 when the service has no board.
            return board?.GetState_MasterStack().StateID() ?? 0;
        }

        /// <summary>
        /// Sets all the checks enabled to the given <paramref name="value"/>.
        /// </summary>
        /// <param name="value">Whether to enable all checks.</param>
        private void SetIsEnabledForAllCategories(bool value)
        {
            foreach (var category in categories)
            {
                // Each wrapper's own SetIsEnabled is used; the IsEnabledAllCategories setter
                // raises the aggregate notifications afterwards.
                category.SetIsEnabled(value);
            }
        }

        /// <summary>
        /// Returns the current warning level which should be the maximum of all categories.
        /// </summary>
        /// <returns>The current warning level.</returns>
        private WarningLevelForSorting GetWarningLevel()
        {
            // Severities are tested from highest to lowest, and only categories with issues count:
            // an Error category without issues plus a Warning category with issues gives Warning.
            if (categories.Any(wrapper => wrapper.HasIssues && wrapper.WarningLevel == WarningLevelForSorting.Error))
            {
                return WarningLevelForSorting.Error;
            }
            if (categories.Any(wrapper => wrapper.HasIssues && wrapper.WarningLevel == WarningLevelForSorting.Warning))
            {
                return WarningLevelForSorting.Warning;
            }
            if (categories.Any(wrapper => wrapper.HasIssues && wrapper.WarningLevel == WarningLevelForSorting.Info))
            {
                return WarningLevelForSorting.Info;
            }
            return WarningLevelForSorting.None;
        }

        #region ini

        private void SubscribeIsEnabledCategoryChanged()
        {
            foreach (var category in categories)
            {
                // Toggling any one category refreshes the aggregate properties; Dispose removes
                // the same handler from each wrapper.
                category.IsEnabledChanged += CategoryOnIsEnabledChanged;
            }
        }

        private void UnSubscribeIsEnabledCategoryChanged()
        {
            foreach (var category in categories)
            {
                category.IsEnabledChanged -= CategoryOnIsEnabledChanged;
            }
        }

        private void CategoryOnIsEnabledChanged(object sender, bool newValue)
        {
            // The new value is ignored because every aggregate is recomputed from the categories.
            UpdatePropertiesForIsEnabledAllCategories();
            UpdateCountIssuesProperties();
            UpdateSelectedCategoryProperties();
        }

        private void UpdateSelectedCategoryProperties()
        {
            // The string names must match the property names exactly for bindings to refresh.
            OnPropertyChanged("SelectedCategory");
            OnPropertyChanged("HasSelectedCategory");
            OnPropertyChanged("IsVisibleIssuesGroup");
            OnPropertyChanged("IsVisibleIssuesDataGrid");
        }

        private void UpdateCountIssuesProperties()
        {
            // Raised together because all three derive from the category issue counts.
            OnPropertyChanged("CountIssues");
            OnPropertyChanged("HasIssues");
            OnPropertyChanged("IsVisibleShowIssuesOnly");
        }

        private void UpdatePropertiesForIsEnabledAllCategories()
        {
            OnPropertyChanged("IsEnabledAllCategories");
            OnPropertyChanged("HasEnabledCategories");
            OnPropertyChanged("IsVisibleNotificationPanel");
            OnPropertyChanged("WarningLevel");
            // Enabling or disabling categories changes HasEnabledCategories, which decides whether
            // any status bar is shown.
            UpdateStatusBar();
        }
        #endregion
        #endregion
    }
}
