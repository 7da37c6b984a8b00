/*
 * Backs a board health-check panel. It builds category wrappers from the health-check service and
 * exposes them through a grouped, filterable collection view. It runs checks for one category or
 * all of them, then stores the board and layer-stack state ids so later reads can tell whether the
 * results are outdated. Most visibility, count and status-bar properties are computed on read from
 * the shared categories list, so each change must be followed by the matching OnPropertyChanged
 * calls. The constructor runs Init, which hands the board to the service first, and Dispose
 * releases the wrappers and the IsEnabledChanged handlers.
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
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.DataObjects.Documents;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.DataObjects.Documents.HealthCheckDataObjects;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Enums.HealthCheck;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Services;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Wrappers;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Views.HealthCheck;
using RT_PCB;
using RT_Workspace;
using MessageBox = Melnotro.Controls.Wpf.Dialogs.MessageBox;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.BoardHealthCheck
{
    /// <summary>
    /// The view model creates its category wrappers itself, so Dispose must be called to dispose
    /// them and detach its handler from each one.
    /// </summary>
    public class HealthCheckViewModel : NotifyPropertyChangedBase, IDisposable
    {
        /// <summary>
        /// Created in the constructor rather than injected, and every board lookup in this class
        /// goes through its GetBoard.
        /// </summary>
        private readonly IHealthCheckService healthCheckService;

        private readonly IAnalyticsService analyticsService;

        private bool showIssuesOnly;

        /// <summary>
        /// Assigned once in Init and never replaced. CategoriesView wraps this same list, and every
        /// aggregate property enumerates it on each read.
        /// </summary>
        private IEnumerable<HealthCheckCategoryWrapper> categories;

        public ICollectionView CategoriesView { get; private set; }

        private bool checkInProgress;

        public bool CheckInProgress
        {
            get
            {
                return checkInProgress;
            }
            set
            {
                checkInProgress = value;

                // There is no equality check, so every assignment re-raises these notifications.
                // The two visibility properties depend on this flag, so they are raised here.
                OnPropertyChanged(nameof(CheckInProgress));
                OnPropertyChanged(nameof(IsVisibleIssuesDataGrid));
                OnPropertyChanged(nameof(IsVisibleIssuesGroup));
            }
        }

        /// <summary>
        /// Board state id captured at the end of the last run, compared against the live id by
        /// ResultsOutdated.
        /// </summary>
        private uint lastPcbStateId;

        private int lastPcbLayerStackStateId;

        /// <summary>
        /// Example: if the snapshot was taken at board id 42 and an edit moves the board to 43,
        /// this returns true until UpdateBoardStateId runs again. With no board, both live ids read
        /// as 0.
        /// </summary>
        public bool ResultsOutdated => lastPcbStateId != GetBoardStateId() || lastPcbLayerStackStateId != GetLayerStackStateId();

        private bool isCheckError;

        public bool IsCheckError
        {
            get
            {
                return isCheckError;
            }
            set
            {
                isCheckError = value;
                OnPropertyChanged(nameof(IsCheckError));

                // Refreshes the status bar immediately so the error notification follows the flag.
                UpdateStatusBar();
            }
        }

        public bool ShowIssuesOnly
        {
            get
            {
                return showIssuesOnly;
            }
            set
            {
                // Returning early on an unchanged value avoids regrouping and refreshing the view
                // for nothing.
                if (showIssuesOnly.Equals(value))
                {
                    return;
                }

                showIssuesOnly = value;
                OnPropertyChanged(nameof(ShowIssuesOnly));
                // Grouping is adjusted before Refresh so the view regroups and refilters in a
                // single pass with the new flag.
                UpdateGroupCategories();
                CategoriesView.Refresh();
            }
        }

        private HealthCheckCategoryWrapper selectedCategory;

        public HealthCheckCategoryWrapper SelectedCategory
        {
            get
            {
                return selectedCategory;
            }
            set
            {
                // Delegates to SelectCategory, which also raises the dependent notifications and
                // SelectCategoryChanged, even when the same wrapper is assigned again.
                SelectCategory(value);
            }
        }

        /// <summary>
        /// A public delegate field, invoked with EventArgs.Empty after every category selection.
        /// </summary>
        public EventHandler SelectCategoryChanged;

        private HealthCheckIssueDataObject selectedIssue;

        public HealthCheckIssueDataObject SelectedIssue
        {
            get
            {
                return selectedIssue;
            }
            set
            {
                SelectIssue(value);
            }
        }

        private HealthCheckStatusBar.StatusBarType statusBarType;

        public HealthCheckStatusBar.StatusBarType StatusBarType
        {
            get
            {
                return statusBarType;
            }
            set
            {
                statusBarType = value;
                OnPropertyChanged(nameof(StatusBarType));
            }
        }

        private string notificationMessage;

        public string NotificationMessage
        {
            get
            {
                return notificationMessage;
            }
            set
            {
                notificationMessage = value;
                OnPropertyChanged(nameof(NotificationMessage));
            }
        }

        /// <summary>
        /// Tri-state for a "select all" box: false when there are no categories, null when the
        /// flags differ, otherwise the shared flag. Example: enabled, enabled, disabled gives null.
        /// </summary>
        public bool? IsEnabledAllCategories
        {
            get
            {
                HealthCheckCategoryWrapper firstCategory = categories.FirstOrDefault();

                if (firstCategory == null)
                {
                    return false;
                }

                if (!categories.All(category => category.IsEnabled == firstCategory.IsEnabled))
                {
                    return null;
                }

                return firstCategory.IsEnabled;
            }
            set
            {
                // A null from the binding leaves the categories unchanged, but the notifications
                // below still fire so the control re-reads the computed value.
                if (value is not null)
                {
                    SetIsEnabledForAllCategories((bool)value);
                }

                UpdatePropertiesForIsEnabledAllCategories();
                UpdateCountIssuesProperties();
                UpdateSelectedCategoryProperties();
            }
        }

        public bool IsVisibleShowIssuesOnly => !CheckInProgress && CountIssues != 0;

        public int CountIssues
        {
            get
            {
                // Summed on every read, so callers must raise CountIssues themselves after issue
                // counts change.
                return categories.Sum(categoryViewModel => categoryViewModel.Count);
            }
        }

        public bool HasIssues
        {
            get
            {
                return CountIssues != 0;
            }
        }

        public WarningLevelForSorting WarningLevel
        {
            get
            {
                // Computed on each read; EndChecking, FixIssues and the IsEnabled updates raise it
                // explicitly.
                return GetWarningLevel();
            }
        }

        public bool HasSelectedCategory
        {
            get
            {
                return SelectedCategory != null;
            }
        }

        public bool IsVisibleIssuesGroup
        {
            get
            {
                return HasSelectedCategory && !CheckInProgress;
            }
        }

        public bool HasIssuesForSelectedCategory
        {
            get
            {
                return SelectedCategory != null && SelectedCategory.Issues != null && SelectedCategory.Issues.Count != 0;
            }
        }

        public bool IsVisibleIssuesDataGrid
        {
            get
            {
                return HasIssuesForSelectedCategory && !CheckInProgress;
            }
        }

        public bool IsVisibleNotificationPanel
        {
            get
            {
                // Shown only when at least one category is enabled and the results are either
                // outdated or the last check reported an error.
                return HasEnabledCategories && (ResultsOutdated || IsCheckError);
            }
        }

        public bool HasEnabledCategories
        {
            get
            {
                return categories.Any(categoryWrapper => categoryWrapper.IsEnabled);
            }
        }

        private SimpleCommand runHealthCheckAllCommand;

        public SimpleCommand RunHealthCheckAllCommand
        {
            get
            {
                // Created lazily and cached. Passing null runs every category, and EndChecking
                // raises CanExecuteChanged for this command only.
                return runHealthCheckAllCommand ?? (runHealthCheckAllCommand = new SimpleCommand(async () =>
                {
                    await RunHealthCheckAsync(null);
                }, CanRunHealthCheckAll));
            }
        }

        private SimpleCommand runHealthCheckForCategoryCommand;

        public SimpleCommand RunHealthCheckForCategoryCommand
        {
            get
            {
                // Reads SelectedCategory when the command executes, not when the command is
                // created.
                return runHealthCheckForCategoryCommand ?? (runHealthCheckForCategoryCommand = new SimpleCommand(async () =>
                {
                    await RunHealthCheckAsync(SelectedCategory);
                }, CanRunHealthCheck));
            }
        }

        private ICommand fixIssuesCommand;

        public ICommand FixIssuesCommand
        {
            get
            {
                return fixIssuesCommand ?? (fixIssuesCommand = new SimpleCommand(FixIssues, CanFixIssues));
            }
        }

        private ICommand focusOnIssueAgainCommand;

        public ICommand FocusOnIssueAgainCommand
        {
            // The command accepts an issue parameter and is enabled only when that parameter
            // equals the currently selected issue.
            get { return focusOnIssueAgainCommand ?? (focusOnIssueAgainCommand = new RelayCommand<HealthCheckIssueDataObject>(ShowIssueDetails, CanFocusOnIssueAgain)); }
        }

        private string searchText;

        public string SearchText
        {
            get => searchText;
            set => Set(ref searchText, value);
        }

        public HealthCheckViewModel(IPCB_Board board, Action<Action> undoRedoExecutor, IAnalyticsService analyticsService)
        {
            healthCheckService = new HealthCheckService();
            this.analyticsService = analyticsService;

            Init(board, undoRedoExecutor);
        }

        private void Init(IPCB_Board board, Action<Action> undoRedoExecutor)
        {
            // The board reaches the service here, before the state ids and categories are read
            // through it. BeginChecking and EndChecking are passed along as callbacks.
            healthCheckService.SetUp(board, undoRedoExecutor, BeginChecking, EndChecking, analyticsService);
            UpdateBoardStateId();
            categories = GetCategories();
            SubscribeIsEnabledCategoryChanged();
            // The default view over the list is shared with any other binding to the same list.
            // Grouping is set before the filter is attached.
            CategoriesView = CollectionViewSource.GetDefaultView(categories);
            UpdateGroupCategories();
            CategoriesView.Filter = FilterCategories;
            UpdateStatusBar();
        }

        public void Dispose()
        {
            // Disposing the wrappers before unsubscribing still leaves the list intact, so the
            // unsubscribe loop reaches every wrapper.
            foreach (HealthCheckCategoryWrapper category in categories)
            {
                category.Dispose();
            }

            UnSubscribeIsEnabledCategoryChanged();
        }

        public void UpdateIssuesDescriptions()
        {
            foreach (var category in categories)
            {
                category.UpdateIssuesDescriptions();
            }
        }

        public void UpdateBoardStateId()
        {
            lastPcbStateId = GetBoardStateId();

            lastPcbLayerStackStateId = GetLayerStackStateId();
        }

        private bool FilterCategories(object obj)
        {
            // Items that are not wrappers are always hidden.
            if (obj is not HealthCheckCategoryWrapper category)
            {
                return false;
            }

            // With ShowIssuesOnly off every wrapper passes; with it on, only wrappers whose
            // HasIssues is true pass.
            return !ShowIssuesOnly || category.HasIssues;
        }

        /// <summary>
        /// A null currentCategory means check all categories. The finally block runs EndChecking
        /// even if a check throws.
        /// </summary>
        private async Task RunHealthCheckAsync(HealthCheckCategoryWrapper currentCategory)
        {
            try
            {
                BeginChecking();

                if (currentCategory is not null)
                {
                    // The feature name is the category name with its spaces removed. Example:
                    // "Unrouted Nets" becomes "UnroutedNets.Check".
                    analyticsService?.TrackRawFeature("PCB.HCM", currentCategory.Name.Replace(" ", "") + ".Check");

                    // This enables SelectedCategory, which is the same wrapper the category
                    // command passes in.
                    if (!SelectedCategory.IsEnabled)
                    {
                        SelectedCategory.SetIsEnabled(true);
                    }

                    await CheckCategory(currentCategory);

                    // This return still passes through the finally block, so EndChecking runs.
                    return;
                }


                analyticsService?.TrackRawFeature("PCB.HCM", "CheckAll");

                // Categories are checked one after another in list order; disabled ones are
                // cleared inside CheckCategory instead.
                foreach (HealthCheckCategoryWrapper category in categories)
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
            CheckInProgress = false;
            // The snapshot is taken before UpdateStatusBar, so the status bar sees ResultsOutdated
            // as false right after a run.
            UpdateBoardStateId();
            UpdateStatusBar();
            UpdateCategoriesView();
            UpdateCountIssuesProperties();
            UpdateSelectedCategoryProperties();
            OnPropertyChanged(nameof(WarningLevel));
            OnPropertyChanged(nameof(IsVisibleNotificationPanel));
            RunHealthCheckAllCommand.RaiseCanExecuteChanged();
        }

        private void BeginChecking()
        {
            CheckInProgress = true;
            OnPropertyChanged(nameof(IsVisibleShowIssuesOnly));
            UpdateStatusBar();
        }

        private async Task CheckCategory(HealthCheckCategoryWrapper category)
        {
            // A disabled category is not checked; its issues are cleared in the service instead,
            // so stale results disappear.
            if (!category.IsEnabled)
            {
                healthCheckService.ClearIssuesForCategory(category.Description.Id);

                return;
            }

            // Error flags are reset before the await so a previous failure does not remain during
            // the new run.
            category.IsCheckError = false;
            category.InProgress = true;
            CheckStatus checkStatus = await healthCheckService.RunCheckForCategoryAsync(category.DataObject);
            category.InProgress = false;
            // Only CheckStatus.Failed counts as an error; every other status clears the flag.
            bool isCheckError = checkStatus == CheckStatus.Failed;
            category.IsCheckError = isCheckError;
            // In a run over all categories, each enabled category assigns this in turn, so after
            // the loop it holds the status of the last enabled category checked.
            IsCheckError = isCheckError;
        }

        private bool CanRunHealthCheckAll()
        {
            // The run-all command also needs at least one enabled category, whereas the
            // single-category command only needs no run in progress.
            return !CheckInProgress && HasEnabledCategories;
        }

        private bool CanRunHealthCheck()
        {
            return !CheckInProgress;
        }

        private void FixIssues()
        {
            HealthCheckCategoryDataObject htCategory = SelectedCategory.DataObject;

            // Fixing by removal first asks for confirmation, showing the type description read
            // from the board's health-check manager.
            if (htCategory.IsFixViaRemoving)
            {
                // Each step of the chain is null-conditional. If the board is not an
                // IPCB_BoardEx2, the description is null and string.Format inserts an empty string
                // for it.
                IPCB_HealthCheckTypeTrait currentIssues =
                    (healthCheckService?.GetBoard() as IPCB_BoardEx2)?.GetHealthCheckManager()?.GetHealthCheckTypeTrait(SelectedCategory.Description.Id);

                DialogResult result = MessageBox.Show(Resources.HealthCheck_DeleteConfirmation_Title,
                    string.Format(Resources.HealthCheck_DeleteConfirmation_Message, currentIssues?.GetHealthCheckDescription()),
                    MessageBoxImage.Warning, DialogButtons.Yes | DialogButtons.No, default(DialogButtons));

                // Any answer other than Yes, including closing the dialog, leaves the board
                // unchanged.
                if (result != DialogResult.Yes)
                {
                    return;
                }
            }

            // After the fix the counts, severity, visibility and view are refreshed, because all
            // of them are computed from the wrappers.
            healthCheckService.FixIssues(htCategory);
            UpdateCountIssuesProperties();
            OnPropertyChanged(nameof(WarningLevel));
            OnPropertyChanged(nameof(IsVisibleIssuesDataGrid));
            UpdateCategoriesView();
            UpdateStatusBar();
        }

        private bool CanFixIssues()
        {
            return SelectedCategory != null && SelectedCategory.CanFixed && SelectedCategory.HasIssues;
        }

        public void UpdateStatusBar()
        {
            // Reset to None first, so having no enabled categories always clears the bar.
            StatusBarType = HealthCheckStatusBar.StatusBarType.None;

            if (!HasEnabledCategories)
            {
                return;
            }

            if (ResultsOutdated || IsCheckError)
            {
                StatusBarType = HealthCheckStatusBar.StatusBarType.NotificationWithAction;
            }

            // When the results are both outdated and in error, the error message is assigned last
            // and is the one shown.
            if (StatusBarType == HealthCheckStatusBar.StatusBarType.NotificationWithAction)
            {
                if (ResultsOutdated)
                {
                    NotificationMessage = Resources.HealthCheck_ResultsOutdated;
                    OnPropertyChanged(nameof(IsVisibleNotificationPanel));
                }

                if (IsCheckError)
                {
                    NotificationMessage = Resources.HealthCheck_ProcessNotCompleted;
                }
            }
        }

        /// <summary>
        /// Starts false, so the first Reload call on current results returns without doing
        /// anything.
        /// </summary>
        private bool previousResultsOutdated;

        public void Reload()
        {
            // Work is done only when the outdated state flips between calls. Example: current,
            // then outdated, updates only the status bar; outdated, then current, also refreshes
            // the view, descriptions and counts.
            if (previousResultsOutdated == ResultsOutdated)
            {
                return;
            }

            previousResultsOutdated = ResultsOutdated;

            UpdateStatusBar();

            if (ResultsOutdated)
            {
                return;
            }

            UpdateCategoriesView();
            UpdateIssuesDescriptions();
            UpdateCountIssuesProperties();
            UpdatePropertiesForIsEnabledAllCategories();
        }

        private void UpdateGroupCategories()
        {
            if (ShowIssuesOnly)
            {
                // In issues-only mode the groups are removed, so the filtered list shows flat.
                CategoriesView.GroupDescriptions.Clear();
                return;
            }

            // The guard keeps repeated calls from adding a second, identical group description.
            if (CategoriesView.GroupDescriptions.Any())
            {
                return;
            }

            CategoriesView.GroupDescriptions.Add(new PropertyGroupDescription(nameof(HealthCheckCategoryWrapper.GroupOrderIndex)));
        }

        private void UpdateCategoriesView()
        {
            CategoriesView.Refresh();
        }

        private List<HealthCheckCategoryWrapper> GetCategories()
        {
            // Categories are bucketed by GroupName, so the members of each group end up adjacent
            // in the returned list.
            Dictionary<string, List<HealthCheckCategoryDataObject>> categoriesDataByGroup =
                new Dictionary<string, List<HealthCheckCategoryDataObject>>();

            List<HealthCheckCategoryWrapper> wrappers = new List<HealthCheckCategoryWrapper>();

            foreach (HealthCheckCategoryDataObject category in healthCheckService.GetCategories())
            {
                string groupName = category.Description.GroupName;

                if (!categoriesDataByGroup.ContainsKey(groupName))
                {
                    categoriesDataByGroup.Add(groupName, new List<HealthCheckCategoryDataObject>());
                }

                categoriesDataByGroup[groupName].Add(category);
            }

            int index = 0;

            // Groups are numbered 0, 1, … in the order the dictionary enumerates them. Example: A
            // and C in group g1 and B in g2, with g1 enumerated first, give A and C index 0, B
            // index 1, in the order A, C, B.
            foreach (KeyValuePair<string, List<HealthCheckCategoryDataObject>> pair in categoriesDataByGroup)
            {
                // AddRange enumerates the Select at once, so each wrapper captures the current
                // index before index++ changes it.
                wrappers.AddRange(pair.Value.Select(categoryDataObject =>
                    new HealthCheckCategoryWrapper(categoryDataObject, healthCheckService.GetBoard, analyticsService)
                    {
                        GroupOrderIndex = index
                    }));

                index++;
            }

            return wrappers;
        }

        private void SelectCategory(HealthCheckCategoryWrapper newSelectedCategory)
        {
            selectedCategory = newSelectedCategory;

            UpdateSelectedCategoryProperties();

            SelectCategoryChanged?.Invoke(this, EventArgs.Empty);
        }

        private void SelectIssue(HealthCheckIssueDataObject newSelectedIssue)
        {
            // The old selection is checked before it is overwritten, so the board highlight call
            // runs only when an issue was selected previously.
            bool issueIsNotNull = selectedIssue != null;
            selectedIssue = newSelectedIssue;
            OnPropertyChanged(nameof(SelectedIssue));

            if (issueIsNotNull)
            {
                healthCheckService.GetBoard()?.SetState_Navigate_HighlightObjectList(default(THighlightMethodSet), true);
            }

            // Passes the new selection on; ShowIssueDetails ignores null, so clearing the
            // selection shows nothing.
            ShowIssueDetails(selectedIssue);
        }

        private bool CanFocusOnIssueAgain(HealthCheckIssueDataObject issue)
        {
            return SelectedIssue != null && SelectedIssue.Equals(issue);
        }

        private void ShowIssueDetails(HealthCheckIssueDataObject issue)
        {
            // A non-null issue requires SelectedCategory to be set, and cross-probing must be
            // allowed by its data object.
            if (issue is not null && SelectedCategory.DataObject.CanCrossProbe)
            {
                healthCheckService.ShowIssueDetails(issue);
            }
        }

        private uint GetBoardStateId()
        {
            // Returns 0 when there is no board or the board is not an IPCB_BoardEx.
            return (healthCheckService.GetBoard() as IPCB_BoardEx)?.GetState_StateId() ?? 0u;
        }

        private int GetLayerStackStateId()
        {
            // Only the board is null-guarded here; the master stack returned from it is used
            // directly.
            return healthCheckService.GetBoard()?.GetState_MasterStack().StateID() ?? 0;
        }

        private void SetIsEnabledForAllCategories(bool value)
        {
            foreach (HealthCheckCategoryWrapper category in categories)
            {
                category.SetIsEnabled(value);
            }
        }

        /// <summary>
        /// Severity is checked from highest to lowest, counting only categories that have issues.
        /// Example: an Error category with no issues plus a Warning category with issues gives
        /// Warning.
        /// </summary>
        private WarningLevelForSorting GetWarningLevel()
        {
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

            return WarningLevelForSorting.Empty;
        }

        private void SubscribeIsEnabledCategoryChanged()
        {
            foreach (HealthCheckCategoryWrapper wrapper in categories)
            {
                wrapper.IsEnabledChanged += CategoryOnIsEnabledChanged;
            }
        }

        private void UnSubscribeIsEnabledCategoryChanged()
        {
            foreach (HealthCheckCategoryWrapper wrapper in categories)
            {
                wrapper.IsEnabledChanged -= CategoryOnIsEnabledChanged;
            }
        }

        /// <summary>
        /// The new value is not used; the handler raises the same notifications as the
        /// IsEnabledAllCategories setter.
        /// </summary>
        private void CategoryOnIsEnabledChanged(object sender, bool newValue)
        {
            UpdatePropertiesForIsEnabledAllCategories();
            UpdateCountIssuesProperties();
            UpdateSelectedCategoryProperties();
        }

        private void UpdateSelectedCategoryProperties()
        {
            // SelectedCategory is raised here too, because IsEnabledAllCategories and EndChecking
            // route through this method.
            OnPropertyChanged(nameof(SelectedCategory));
            OnPropertyChanged(nameof(HasSelectedCategory));
            OnPropertyChanged(nameof(IsVisibleIssuesGroup));
            OnPropertyChanged(nameof(IsVisibleIssuesDataGrid));
        }

        private void UpdateCountIssuesProperties()
        {
            OnPropertyChanged(nameof(CountIssues));
            OnPropertyChanged(nameof(HasIssues));
            OnPropertyChanged(nameof(IsVisibleShowIssuesOnly));
        }

        private void UpdatePropertiesForIsEnabledAllCategories()
        {
            OnPropertyChanged(nameof(IsEnabledAllCategories));
            OnPropertyChanged(nameof(HasEnabledCategories));
            OnPropertyChanged(nameof(IsVisibleNotificationPanel));
            OnPropertyChanged(nameof(WarningLevel));
            // The status bar depends on HasEnabledCategories, so it is recomputed together with
            // these notifications.
            UpdateStatusBar();
        }

        /// <summary>
        /// This is a lazy iterator over CategoriesView, so it respects the current filter and
        /// grouping. Each group name is emitted after the first category of that group. Example: A
        /// and B in Nets, then C in Pads, give A, Nets, B, C, Pads.
        /// </summary>
        public IEnumerable<string> CategoriesGetSearchableStrings()
        {
            if (IsVisibleShowIssuesOnly)
            {
                yield return Resources.HealthCheck_ShowIssuesOnly;
            }

            if (StatusBarType == HealthCheckStatusBar.StatusBarType.NotificationWithAction) yield return NotificationMessage;

            string lastYieldedGroup = null;

            foreach (HealthCheckCategoryWrapper category in CategoriesView.Cast<HealthCheckCategoryWrapper>())
            {
                yield return category.Name;

                if (category.GroupName != lastYieldedGroup)
                {
                    lastYieldedGroup = category.GroupName;
                    yield return category.GroupName;
                }
            }

            yield return Resources.HealthCheck_CheckAll;
        }

        public IEnumerable<string> IssuesGetSearchableStrings()
        {
            // Three exclusive cases follow: the issues grid is visible, the selected category is
            // disabled, or no issues are found.
            if (IsVisibleIssuesDataGrid)
            {
                yield return Resources.HealthCheck_TabHeader_Issue;

                if (SelectedCategory is not null)
                {
                    foreach (HealthCheckIssueDataObject issue in SelectedCategory.Issues)
                    {
                        yield return issue.Description;
                    }
                }

                yield return Resources.HealthCheck_FixIssues;
                yield return Resources.HealthCheck_RunCheck;
            }

            else if (SelectedCategory is not null && !SelectedCategory.IsEnabled)
            {
                yield return Resources.HealthCheck_NoHealthCheckResults;
            }

            else
            {
                yield return Resources.HealthCheck_NoIssuesFound;
            }

            // SelectedCategory is checked again because HasSelectedCategory is computed from it on
            // every read.
            if (HasSelectedCategory)
            {
                if (SelectedCategory is not null)
                {
                    yield return SelectedCategory.Description.MainInfo;
                    yield return SelectedCategory.Description.HowToFix;
                }

                yield return Resources.HealthCheck_HowToFix;
            }
        }
    }
}
