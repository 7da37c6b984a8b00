/*
 * Drives the component search panel. It holds the active category context, switches it when a
 * "CategorySelected" event arrives, and keeps the search box, feature and promotion view models,
 * pinned grid rows and saved settings in step with each switch. A full refresh saves settings,
 * rebuilds every search source through SearchSourcesViewModel, reloads settings and reselects the
 * previous category, while a flag blocks saving during options loading. Find-similar mode adds a
 * virtual search source, pins the origin component in TopFixedItems and remembers the prior
 * context so cancel can return to it. Startup special views are chosen in a fixed priority order,
 * and the workspace list loads in the background with a bounded wait.
 */
namespace Melnotro.Edp.ComponentSearch.View.ViewModels
{
    #region using

    using Melnotro.ComponentHealth.Common;
    using Melnotro.Controls.Wpf;
    using DevExpress.Mvvm;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using Melnotro.Common.Threading;
    using Melnotro.Controls.Wpf.Dialogs;
    using Melnotro.Controls.Wpf.Resources;
    using Melnotro.Controls.Wpf.Settings;
    using Melnotro.Dxp.Classes;
    using Melnotro.Dxp.Classes.Utils;
    using Melnotro.Edp.Interfaces;
    using Melnotro.Edp.Search.Common.Interfaces;
    using Melnotro.Edp.Search.Common.Interfaces.Dto;
    using Melnotro.Edp.Search.Common.Interfaces.Dto.Filters;
    using Melnotro.Edp.Search.Common.Interfaces.Gui;
    using Melnotro.Edp.Search.Common.Interfaces.PartRequest;
    using Melnotro.Edp.Search.Common.View;
    using Melnotro.Edp.Search.Common.View.PartRequest.Implementation;
    using Melnotro.Edp.Search.Common.View.PartRequest.ViewModels.CommonTemplates;
    using Melnotro.Edp.Search.Common.View.PartRequest.ViewModels.States;
    using Melnotro.Edp.Search.Common.View.Services;
    using Melnotro.Edp.Search.Common.View.ViewModels;
    using Melnotro.Edp.Search.Common.View.ViewModels.Details;
    using Melnotro.Edp.Search.Common.View.ViewModels.Filters;
    using Melnotro.Edp.Search.Common.View.ViewModels.Results;
    using Melnotro.Edp.Search.Common.View.ViewModels.Results.Columns.Data;
    using Melnotro.Edp.ComponentSearch.ClientWrapper;
    using Melnotro.Edp.ComponentSearch.Interfaces;
    using Melnotro.Edp.ComponentSearch.Interfaces.Models;
    using Melnotro.Edp.ComponentSearch.Interfaces.Settings;
    using Melnotro.Edp.ComponentSearch.Interfaces.SearchSources;
    using Melnotro.Edp.ComponentSearch.View.Dialogs;
    using Melnotro.Edp.ComponentSearch.View.Extensions;
    using Melnotro.Edp.ComponentSearch.View.Features;
    using Melnotro.Edp.ComponentSearch.View.Messages;
    using Melnotro.Edp.ComponentSearch.View.Services;
    using Melnotro.Edp.ComponentSearch.View.Utils;
    using Melnotro.Edp.ComponentSearch.View.Utils.DragAndDrop;
    using Melnotro.Edp.ComponentSearch.View.ViewModels.FindSimilarComponents;
    using Melnotro.Edp.ComponentSearch.View.ViewModels.Generics;
    using Melnotro.Edp.ComponentSearch.View.ViewModels.Interfaces;
    using Melnotro.Edp.ComponentSearch.Views.Dialogs.FileBasedSearch;
    using Autofac;
    using Rt_EDMS;
    using RT_ClientServerInterface;
    using IInternalOptions = Melnotro.Edp.ComponentSearch.Interfaces.IInternalOptions;
    using System.Windows.Controls.Primitives;
    using Melnotro.Edp.ComponentSearch.View.ViewModels.Filters;
    using Melnotro.Edp.ComponentSearch.View.ViewModels.ComponentDetailsAspects;
    using Melnotro.Edp.ComponentSearch.View.ViewModels.Results;

    #endregion

    [DebuggerDisplay("Source:{SearchSourcesViewModel}")]
    public class ComponentSearchViewModel : NotifyPropertyChangedBase, IDialogEventsProvider, ISearchPanelViewModel, IOptionsPageListener
    {
        /// <summary>
        /// Delay used by RefreshContentWithDelay before a full refresh: 1500 ms, so a deletion
        /// notification leads to RefreshAllContexts about one and a half seconds later.
        /// </summary>
        public static readonly int UpdateDataFromServerIndexDelayMs = 1500;
        private readonly IEDMS_AFSManager afsManager = EDP.Utils.GetAFSManager();
        /// <summary>
        /// Backing store for the two "do not show" choices read by DoNotShowCachedDataView and
        /// DoNotShowFirstConnectionView; values are written to it by SetSettingValue and persisted
        /// only through its SaveSettings call.
        /// </summary>
        private readonly ISettingsManager settingsManager = SettingsService.SettingsFactory.GetSettingsManager("ComponentsPanel", "ComponentsAdoption");
        /// <summary>
        /// These two flags hide the offline and first-connection special views for the life of this
        /// instance only; they are set when the user dismisses a view and are never written to
        /// settings.
        /// </summary>
        private bool offlineCachedViewWasShown;
        private bool firstConnectionViewWasShown;
        /// <summary>
        /// Read together by the AvailableWorkSpaces getter: loading started but not finished yields
        /// an empty list. workSpacesLoaded is set in a finally block, so it also becomes true after
        /// a failed load.
        /// </summary>
        private bool workSpacesLoaded;
        private bool workSpacesLoadingStarted;
        private List<WorkspaceInfoViewModel> availableWorkSpaces;

        private bool isDetailsAvailable = true;
        /// <summary>
        /// Written by WaitUntilWorkSpacesAreLoaded on a pool thread and read by the loop in
        /// RefreshAvailableWorkSpaces after each await, which ends the wait even when workspaces
        /// never finish loading.
        /// </summary>
        private bool maxWaitTimePassed;
        private readonly ILifetimeScope scope;
        private readonly IComponentSearchOptionsManager optionsManager;
        private readonly ICommandSender commandSender;
        private readonly IUiDispatcher dispatcher;
        private readonly LocalLibraryManager localLibraryManager;
        private readonly IInternalOptions internalOptions;
        private readonly Lazy<IPartRequestCommandsProvider> partRequestCommandsProvider;
        private readonly Lazy<PartRequestNotCreatedStateViewModel> partRequestNotCreatedStateViewModel;
        private readonly ILogger log;
        private readonly string componentSearchViewModelId;
        private readonly string fscModeViewModelId;
        /// <summary>
        /// Loaded by LoadSettings and written back by SaveSettings; RefreshAllContexts and
        /// ReloadAllSettings reload it after sources are rebuilt or options change.
        /// </summary>
        private ConfigurableSettings settings;
        private bool inCompactMode;
        /// <summary>
        /// True from NotifyOptionsLoadingInProgress until NotifyOptionsLoadingIsDone finishes;
        /// while set, SaveSettings and SaveContextRelatedSettings return without writing anything.
        /// </summary>
        private bool isSettingSavingSupressed;
        private LibrariesSettings librariesSettings;
        private bool dialogMode;
        private bool filtersExpanded;
        private bool isFiltersPopupOpen;
        private bool fileBaseSearchIsRunning;
        private bool isShowOnlyLatest = true;
        private string searchInLibrary;
        private CategoryContextViewModel currentCategoryContext;
        /// <summary>
        /// Context that was active when find-similar mode was first entered;
        /// CancelFindSimilarSearchCommandExecute returns to it. It is not overwritten when the
        /// find-similar settings are edited while the mode is already active.
        /// </summary>
        private CategoryContextViewModel previousCategoryContext;
        private ComponentsPanelMode mode;
        /// <summary>
        /// Items pinned above the results grid: the find-similar origin or the component being
        /// replaced. The property setter replaces the whole collection, which raises a change
        /// notification for bindings.
        /// </summary>
        private ObservableCollection<ComponentViewModel> topFixedItems = new ObservableCollection<ComponentViewModel>();
        private bool isGenericsListEmptyAfterReload;
        private ComponentViewModel similarSearchOriginComponent;
        /// <summary>
        /// Filled by RefreshAllContexts from the details view before sources are rebuilt.
        /// </summary>
        public IList<GridItemSelectionInfo> ItemSelectionsToRestore { get; set; }

        #region Commands
        public ICommand UseExistingComponentsCommand { get; }
        public ICommand UseCachedDataCommand { get; }
        public ICommand DeleteCachedDataCommand { get; }
        public ICommand ImportLibraryCommand { get; }
        public ICommand DeleteSampleDataCommand { get; }
        public ICommand LearnMoreAboutCachingCommand { get; }
        public ICommand ActivateWorkspaceCommand { get; }
        public ICommand ConnectToWorkspaceCommand { get; }

        #endregion
        /// <summary>
        /// Gates every adoption special view and the unmanaged filters promotion; when the option
        /// is off, none of them can be selected.
        /// </summary>
        public bool UseComponentsAdoptionLogic => internalOptions.IsComponentsAdoptionLogicEnabled;

        public List<WorkspaceInfoViewModel> AvailableWorkSpaces
        {
            get
            {
                // While RefreshAvailableWorkSpaces is still loading, a read returns an empty list
                // instead of waiting, and the change is announced when loading ends. Before loading
                // starts it returns the field as it is, which may still be null.
                if (workSpacesLoadingStarted && !workSpacesLoaded)
                {
                    return availableWorkSpaces ?? new List<WorkspaceInfoViewModel>();
                }

                return availableWorkSpaces;
            }
        }

        #region Search Commands

        public ICommand AddRemoveLibrariesCommand { get; }
        public ICommand RefreshCommand { get; }
        public ICommand LibraryReportCommand { get; }
        public SimpleCommand SubmitRequestCommand { get; }
        public ICommand LoginCommand { get; }
        public ICommand LibrariesSearchCommand { get; }
        public ICommand FindSimilarComponentsCommand { get; set; }
        public ICommand EditFindSimilarSearchSettingsCommand { get; set; }
        public ICommand CancelFindSimilarSearchCommand { get; set; }
        public ICommand MigrateLibraryCommand { get; }

        #endregion
        public static event EventHandler<CategoryContextEventArgs> SettingsSaved;

        public GenericComponentsTileViewModel GenericComponentsTileViewModel { get; }
        public bool IsDetailsAvailable
        {
            // Details are reported as unavailable whenever any special startup view is showing,
            // even if the backing field is true.
            get => isDetailsAvailable && CurrentSpecialViewType == SpecialViewType.None;
            set => Set(ref isDetailsAvailable, value, nameof(IsDetailsAvailable));
        }
        public ComponentsPanelMode Mode
        {
            get => mode;
            set => Set(ref mode, value, nameof(Mode));
        }
        public void AcceptDialog()
        {
            DialogAcceptRequested?.Invoke();
        }
        public event Action DialogAcceptRequested;

        public bool ShowMetrics => internalOptions.IsPerformanceMetricsEnabled;

        public string HelpServerName => optionsManager.StaticSettings.HelpServerName;
        /// <summary>
        /// Managed contexts never allow in-grid filtering; for unmanaged ones the internal option
        /// decides.
        /// </summary>
        public bool IsInGridFilteringEnabled
        {
            get
            {
                if (CurrentCategoryContext.IsManaged)
                {
                    return false;
                }

                return internalOptions.IsUnmanagedComponentsInGridFilteringEnabled;
            }
        }
        public ObservableCollection<ComponentViewModel> TopFixedItems
        {
            get => topFixedItems;
            set => Set(ref topFixedItems, value, nameof(TopFixedItems));
        }
        /// <summary>
        /// True only for a server source whose context is offline; false when there is no context
        /// or the source is of another type.
        /// </summary>
        public bool ShowConnectionLostWarning => CurrentCategoryContext?.SearchSource?.Type == SearchSourceType.Server && !CurrentCategoryContext.IsOnline;
        public string ManagedServerName
        {
            get
            {
                // Any missing context or source, or a non-server source, yields an empty string
                // rather than null.
                if (CurrentCategoryContext == null || CurrentCategoryContext.SearchSource == null || CurrentCategoryContext.SearchSource.Type != SearchSourceType.Server)
                {
                    return string.Empty;
                }
                return CurrentCategoryContext.SearchSource.Name;
            }
        }
        public bool IsOnline => CurrentCategoryContext?.IsOnline ?? false;
        public bool InCompactMode
        {
            get => inCompactMode;

            // Acts only on a real change: it broadcasts CompactModeChangedMessage and refreshes
            // facets without recounting. It raises no PropertyChanged of its own.
            set
            {
                if (inCompactMode != value)
                {
                    inCompactMode = value;
                    Messenger.Default.Send(new CompactModeChangedMessage(inCompactMode));
                    CurrentCategoryContext?.SearchContextViewModel?.UpdateFacetsIfNeeded(updateCounts: false);
                }
            }
        }
        public bool DialogMode
        {
            get => dialogMode;

            // IsDragDropAllowed is derived from this value, so both names are notified together
            // when it changes.
            set => SetAndNotifyChangedProperties(
                ref dialogMode,
                value,
                nameof(DialogMode),
                nameof(IsDragDropAllowed));
        }
        public bool IsDragDropAllowed => !DialogMode;

        public bool IsShowOnlyLatest
        {
            get => isShowOnlyLatest;

            // On change, the new flag is pushed to the current context and its filters are
            // re-applied through OnShowOnlyLatestChangedAsync.
            set => SetAndRunTask(ref isShowOnlyLatest, value, OnShowOnlyLatestChangedAsync, nameof(IsShowOnlyLatest));
        }

        public bool FiltersExpanded
        {
            get => filtersExpanded;
            set => SetAndRun(ref filtersExpanded, value, OnFiltersExpandedChanged, nameof(FiltersExpanded));
        }

        public bool IsFiltersPopupOpen
        {
            get => isFiltersPopupOpen;
            set => SetAndRun(ref isFiltersPopupOpen, value, OnFiltersPopupExpandedChanged, nameof(IsFiltersPopupOpen));
        }

        public bool FileBaseSearchIsRunning
        {
            get => fileBaseSearchIsRunning;
            set => Set(ref fileBaseSearchIsRunning, value, nameof(FileBaseSearchIsRunning));
        }

        public string SearchInLibrary
        {
            get => searchInLibrary;
            set => Set(ref searchInLibrary, value, nameof(SearchInLibrary));
        }

        /// <summary>
        /// Loaded from the options manager on first read and cached; later reads reuse the same
        /// object, which the setter below mutates and saves.
        /// </summary>
        public LibrariesSettings LibrariesSettings => librariesSettings ?? (librariesSettings = optionsManager.LoadLibrariesSettings());

        public bool IsShowPcbLibsAndModelsEnabled
        {
            get => LibrariesSettings.ShowPcbLibsAndModels;
            // Setting the same value does nothing. Otherwise it updates the cached settings,
            // notifies, persists them and runs RefreshCommand, which rebuilds all contexts.
            set
            {
                if (LibrariesSettings.ShowPcbLibsAndModels == value)
                {
                    return;
                }

                LibrariesSettings.ShowPcbLibsAndModels = value;
                RaisePropertyChanged(nameof(IsShowPcbLibsAndModelsEnabled));
                optionsManager.SaveLibrariesSettings(LibrariesSettings);
                RefreshCommand.Execute(null);
            }
        }

        public bool IsShowPcbLibsAndModelsMenuItemVisible => Mode != ComponentsPanelMode.ServerModelsSearch;

        public string ShowPcbLibsAndModelsMenuHeader
            => SearchSourcesViewModel?.GetAllCategorySearchContext() != null ? "Models" : "Footprints";

        public ComponentDragAndDropManager DragAndDropManager { get; }

        public virtual ICategoryContextViewModel CurrentCategoryContext => currentCategoryContext;

        #region Special views
        public SpecialViewType CurrentSpecialViewType => GetSpecialInfoViewType();
        public bool NeedToShowSpecialStartupView => CurrentSpecialViewType != SpecialViewType.None;

        /// <summary>
        /// Needs both the visibility rules below and the tile's own IsAvailable.
        /// </summary>
        public bool NeedToShowGenericComponents => GenericPanelVisibilityConditionsAreMet() && GenericComponentsTileViewModel.IsAvailable;

        /// <summary>
        /// Checks run in order and the first failing one returns false: generics list not empty
        /// after reload, not dialog mode, a context exists and is in the All category, its source
        /// is an online server source, the keyword box is empty, no parameter filter is selected
        /// and no multi-revision search is active. Any active search therefore hides the generics
        /// panel.
        /// </summary>
        public bool GenericPanelVisibilityConditionsAreMet()
        {
            if (isGenericsListEmptyAfterReload)
            {
                return false;
            }

            if (DialogMode || CurrentCategoryContext == null)
            {
                return false;
            }

            if (!CurrentCategoryContext.CategoryViewModel.IsAllCategory)
            {
                return false;
            }

            if (!(CurrentCategoryContext.SearchSource is IServerSearchSource searchSource))
            {
                return false;
            }

            if (searchSource.IsOffline)
            {
                return false;
            }

            if (!string.IsNullOrEmpty(SearchBoxViewModel.SearchKeywordFilter.Text))
            {
                return false;
            }

            if (CurrentCategoryContext.ParameterFilters.GetSelected().Any())
            {
                return false;
            }

            if (CurrentCategoryContext.SearchContextViewModel.MultipleRevisionGuids?.Any() == true)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// These properties are computed on every read and have no setters, so callers must raise
        /// their notifications after changing anything they depend on.
        /// </summary>
        public void RaiseSpecialOptionsPanelNotifications()
        {
            OnPropertyChanged(nameof(NeedToShowSpecialStartupView));
            OnPropertyChanged(nameof(CurrentSpecialViewType));
            OnPropertyChanged(nameof(IsDetailsAvailable));
        }

        #endregion

        /// <summary>
        /// Switches the active category context. A null or unchanged context returns without doing
        /// anything, so selecting the same category twice causes no reload.
        /// </summary>
        private void SetCurrentCategoryContext(CategoryContextViewModel newCategoryContext)
        {
            var oldCategoryContext = currentCategoryContext;
            if (newCategoryContext == null || newCategoryContext == oldCategoryContext)
            {
                return;
            }

            // The benchmark is disposed when the block ends, so its measurement covers the whole
            // switch; IsCategoryContextChanging is true only inside this block.
            using (ComponentSearchAnalytics.CreateServerPerformanceBenchmark("CS.SelectCategory"))
            {
                IsCategoryContextChanging = true;

                // Runs while currentCategoryContext still points at the old context, so the
                // filter, favourite, details and grid settings saved here belong to the context
                // being left; moved after the assignment it would save the new context's state
                // instead.
                SaveContextRelatedSettings();
                if (oldCategoryContext != null)
                {
                    // disable UI updates. We will activate them as a part of RefreshContext operation
                    oldCategoryContext.SearchContextViewModel.IsLoading = true;
                    oldCategoryContext.FreezeContextUpdate();
                }

                // The new context is frozen while it is configured and unfrozen below; the old one
                // is left frozen and loading.
                newCategoryContext.FreezeContextUpdate();

                // before FeatureSupportViewModel is updated
                currentCategoryContext = newCategoryContext;
                // From here on this variable holds the new context, so every call below made
                // through it configures the newly selected context, not the one being left.
                oldCategoryContext = newCategoryContext;
                oldCategoryContext.ParameterFilters.SearchPanelViewModel = this;

                FeatureSupportViewModel.UpdateWhereUsedAvailability();
                FeatureSupportViewModel.UpdateFeatureInfo();
                PromotionViewModel.UpdatePromotionInfo();

                SimilarSearchOriginComponent = null;

                // Notifications for the new context are raised inside the grid-change suppression
                // scope of its result view, and that scope ends before its filter settings are
                // loaded.
                using (CurrentCategoryContext.SearchContextViewModel.SearchResultViewModel.SupressGridChageEvents())
                {
                    OnPropertyChanged(nameof(CurrentCategoryContext));
                    OnPropertyChanged(nameof(ShowUnmanagedFiltersPromotion));
                }

                // Filter, results-grid and details settings of the new context are reloaded, and
                // it takes the panel's current FiltersExpanded value.
                oldCategoryContext.LoadFilterSettings();

                oldCategoryContext.SearchContextViewModel.SetFiltersExpandedValue(FiltersExpanded);
                oldCategoryContext.SearchContextViewModel.SearchResultViewModel.ReloadSearchResultSettingsForCurrentContext();
                oldCategoryContext.SearchContextViewModel.ComponentDetailsViewModel.ReloadSettings();

                SearchBoxViewModel.SetCategoryContext(oldCategoryContext);

                // Only after the search box and all settings are set up is the new context allowed
                // to update.
                newCategoryContext.UnfreezeContextUpdate();

                // Pinned rows are set last, based on the new context's source type and the panel
                // mode.
                SetupFixedRows(oldCategoryContext);

                IsCategoryContextChanging = false;
            }
        }

        /// <summary>
        /// Populates the generics tile only when the panel rules allow it; otherwise the tile is
        /// left as it is.
        /// </summary>
        public async Task LoadGenerics()
        {
            if (GenericPanelVisibilityConditionsAreMet())
                 await GenericComponentsTileViewModel.Populate();
        }

        /// <summary>
        /// Three cases: a Similar source with an origin pins it with no headers; Replace mode with
        /// a replacement origin pins it under "Original Component:" and "Replace with:" headers;
        /// any other case clears the pinned items. A Similar source or Replace mode without an
        /// origin changes nothing.
        /// </summary>
        private void SetupFixedRows(CategoryContextViewModel categoryContext)
        {
            var searchContext = categoryContext.SearchContextViewModel;
            if (searchContext == null)
            {
                return;
            }

            var type = categoryContext.SearchSource.Type;

            if (type == SearchSourceType.Similar)
            {
                var similarOrigin = SimilarSearchOriginComponent;
                if (similarOrigin != null)
                {
                    FixItemInGrid(searchContext, similarOrigin);
                    searchContext.FixedAreaHeader = string.Empty;
                    searchContext.ResultsAreaHeader = string.Empty;
                    searchContext.IsFixedRowsHeadersVisible = false;
                }
            }
            else if (Mode == ComponentsPanelMode.Replace)
            {
                var replace = ReplacementOriginComponent;
                if (replace != null)
                {
                    FixItemInGrid(searchContext, replace);
                    searchContext.FixedAreaHeader = "Original Component:";
                    searchContext.ResultsAreaHeader = "Replace with:";
                    searchContext.IsFixedRowsHeadersVisible = true;
                }
            }
            else
            {
                TopFixedItems.Clear();
                searchContext.IsFixedRowsHeadersVisible = false;
            }
        }

        /// <summary>
        /// Pins a single item and, if the result list already contains it, removes it from the grid
        /// so it is not shown both pinned and in the results.
        /// </summary>
        public void FixItemInGrid(SearchContextViewModel searchContext, ComponentViewModel itemToHighlight)
        {
            TopFixedItems = new ObservableCollection<ComponentViewModel> { itemToHighlight };
            if (searchContext.SearchResultViewModel.FoundComponents.Contains(itemToHighlight))
            {
                searchContext.SearchResultViewModel.ExcludeComponentFromGrid(itemToHighlight);
            }
        }
        public ComponentViewModel ReplacementOriginComponent { get; set; }

        public ComponentViewModel SimilarSearchOriginComponent
        {
            get => similarSearchOriginComponent;
            // Changing the origin drops the previous origin from the pinned items; a new origin
            // not already pinned replaces the pinned collection. Setting null only removes the old
            // origin.
            set
            {
                if (value != similarSearchOriginComponent && similarSearchOriginComponent != null)
                {
                    TopFixedItems.Remove(similarSearchOriginComponent);
                }
                if (value != null && !TopFixedItems.Contains(value))
                {
                    TopFixedItems = new ObservableCollection<ComponentViewModel> { value };
                }

                Set(ref similarSearchOriginComponent, value, nameof(SimilarSearchOriginComponent));
            }
        }

        public SearchSourcesViewModel SearchSourcesViewModel { get; }

        public ComponentSearchFeatureSupportViewModel FeatureSupportViewModel { get; }
        public ComponentSearchPromotionViewModel PromotionViewModel { get; }

        public object Filters { get; }

        public ObservableCollectionEx<PartRequestCommandViewModel> PartRequestCommands => partRequestNotCreatedStateViewModel.Value.Commands.Commands;

        public FindSimilarComponentsViewModel CurrentFindSimilarViewModel { get; set; }

        public SearchBoxViewModel SearchBoxViewModel { get; }

        public string LastFscComponentCategory { get; private set; }

        public bool IsFscMode { get; private set; }

        /// <summary>
        /// Two ids are generated per instance; find-similar mode uses its own, so disposing filter
        /// views for one mode in RefreshAllContexts leaves the other's untouched.
        /// </summary>
        public string ComponentSearchViewModelId => IsFscMode ? fscModeViewModelId : componentSearchViewModelId;

        public bool IsCategoryContextChanging { get; private set; }
        /// <summary>
        /// Evaluated on every read through the global server managers; nothing is cached.
        /// </summary>
        public bool IsWorkspaceConnection => DXP.GlobalVars.GetDXPAFSManager().IsWorkspace(EDP.Utils.GetDXPServerManager().GetEnterpriseVault());

        public DrawingImage AfsServerIcon => DynamicExternalResources.AfsServerImage;

        public ComponentSearchViewModel(ILifetimeScope scope, IComponentSearchOptionsManager optionsManager,
                                        SearchSourcesViewModel searchSourcesViewModel,
                                        GenericComponentsTileViewModel genericComponentsTileViewModel,
                                        IEventManager eventManager, ICommandSender commandSender, IUiDispatcher dispatcher,
                                        ComponentDragAndDropManager dragAndDropManager,
                                        LocalLibraryManager localLibraryManager,
                                        IInternalOptions internalOptions, ILogger logger)
        {
            this.scope = scope;
            this.optionsManager = optionsManager;
            this.commandSender = commandSender;
            this.dispatcher = dispatcher;
            this.localLibraryManager = localLibraryManager;
            DragAndDropManager = dragAndDropManager;
            this.internalOptions = internalOptions;
            log = logger;

            // Both ids are fixed for the lifetime of this instance.
            componentSearchViewModelId = Guid.NewGuid().ToString();
            fscModeViewModelId = Guid.NewGuid().ToString();
            // commands
            FeatureSupportViewModel = new ComponentSearchFeatureSupportViewModel(this);
            PromotionViewModel = new ComponentSearchPromotionViewModel(this);
            SearchBoxViewModel = new SearchBoxViewModel(eventManager, internalOptions);

            SearchSourcesViewModel = searchSourcesViewModel;
            GenericComponentsTileViewModel = genericComponentsTileViewModel;
            // Adding or removing libraries is available only when legacy library support is
            // enabled.
            AddRemoveLibrariesCommand = new AsyncCommand(OpenChangeLibrariesDialogAsync, IsLegacyLibrarySupported);
            Filters = SearchSourcesViewModel;

            // Category changes reach this view model only through this event registration, which
            // calls OnSearchSourceChangedAsync.
            eventManager.RegisterEventHandler("CategorySelected", OnSearchSourceChangedAsync);

            RefreshCommand = new AsyncCommand(RefreshAllContexts);
            LibraryReportCommand = new SimpleCommand(LibraryReportCommandExecute, CanLibraryReportCommandExecute);
            // Executing the submit command does nothing here; its availability depends on whether
            // the part request state has any commands, and checking it creates both lazy part
            // request objects.
            SubmitRequestCommand = new SimpleCommand(() => { }, CanExecuteSubmitRequest);
            LoginCommand = new SimpleCommand(LoginCommandExecute);
            FindSimilarComponentsCommand = new SimpleCommand(() => FindSimilarComponentsCommandExecute(), CanFindSimilarComponentsExecute);
            EditFindSimilarSearchSettingsCommand = new SimpleCommand(EditFindSimilarSearchSettingsCommandExecute);
            CancelFindSimilarSearchCommand = new SimpleCommand(CancelFindSimilarSearchCommandExecute);
            LibrariesSearchCommand = new SimpleCommand(OpenLibrariesSearch, CanExecuteLibrariesSearch);
            MigrateLibraryCommand = new SimpleCommand(MigrateLibraryCommandExecute, CanMigrateLibraryCommandExecute);
            UseExistingComponentsCommand = new SimpleCommand(SetUserChoiceIsMadeAndShowData);
            UseCachedDataCommand = new SimpleCommand(SaveCachedDataChoiceAndExit);
            DeleteCachedDataCommand = new AsyncCommand(ClearCachedData);
            ImportLibraryCommand = new SimpleCommand(ImportLibrary, CanImportLibrary);
            DeleteSampleDataCommand = new SimpleCommand(DeleteSampleData, CanDeleteSampleData);
            LearnMoreAboutCachingCommand = new SimpleCommand(LearnMoreAboutCaching);
            ActivateWorkspaceCommand = new SimpleCommand(ActivateWorkSpace);
            ConnectToWorkspaceCommand = new SimpleCommand(ConnectToWorkSpace);
            // The part request provider and state view model are created on first use, not when
            // the panel is constructed.
            partRequestCommandsProvider = new Lazy<IPartRequestCommandsProvider>(() => new PartActionsCommandProvider(ServiceFactory.Instance.GetDxpHelper(), PartRequestMode.Standalone));
            partRequestNotCreatedStateViewModel = new Lazy<PartRequestNotCreatedStateViewModel>(() => new PartRequestNotCreatedStateViewModel(partRequestCommandsProvider.Value));
            // Starts workspace loading without awaiting it. workSpacesLoadingStarted is set before
            // the first await, so AvailableWorkSpaces returns an empty list, not null, as soon as
            // the constructor returns.
            RefreshAvailableWorkSpaces();
        }

        /// <summary>
        /// Uses the field directly; it is null until a category has been selected.
        /// </summary>
        public async Task SearchMultipleRevisions(List<string> componentGuids)
        {
            await currentCategoryContext.SearchContextViewModel.SearchMultipleRevisionsAsync(componentGuids);
        }

        private void OpenLibrariesSearch()
        {
            // When the dialog is accepted, the loading indicator is cleared and a refresh of the
            // current context is started without awaiting it. FileBaseSearchIsRunning is reset
            // after the dialog closes, whether or not it was accepted.
            var presenter = new FileBasedSearchDialogPresenter(SearchSourcesViewModel, localLibraryManager);
            // Set to true only when the presenter reports that a search started; the selected
            // library name is mirrored into SearchInLibrary.
            presenter.OnStartSearching += (sender, args) => { FileBaseSearchIsRunning = true; };
            presenter.OnLibraryChanged += (sender, args) => { SearchInLibrary = args.Library; };
            if (presenter.Show())
            {
                DisableLoadingIndicator();
                RefreshCurrentContext().ConfigureAwait(false);
            }

            FileBaseSearchIsRunning = false;
        }

        private void DisableLoadingIndicator()
        {
            var context = SearchSourcesViewModel.GetCurrentContext();
            if (context != null)
            {
                context.SearchContextViewModel.IsLoading = false;
            }
        }

        private void LoginCommandExecute()
        {
            CommandHelper.RunCommand(() => { return commandSender.ShowLoginDialog(); });
        }

        /// <summary>
        /// Order matters: the helper's cache and then the provider's cache are cleared before the
        /// actions are rebuilt, so the rebuild reads fresh data. Calling this creates both lazy
        /// objects if they do not exist yet.
        /// </summary>
        public void ReloadPartRequestCommands()
        {
            ServiceFactory.Instance.GetDxpHelper().ResetCache();
            partRequestCommandsProvider.Value.ResetCache();
            partRequestNotCreatedStateViewModel.Value.UpdateActions();
        }

        private bool CanExecuteSubmitRequest()
        {
            // With zero commands, or if the state view model is null, the comparison is false and
            // submitting is disabled.
            return partRequestNotCreatedStateViewModel.Value?.Commands.Commands.Count > 0;
        }

        /// <summary>
        /// Server models sources never allow the report. Otherwise it is allowed only for an
        /// unmanaged context whose source is not an integrated library; with no context the
        /// comparison with false fails and it is disallowed.
        /// </summary>
        private bool CanLibraryReportCommandExecute()
        {
            if (CurrentCategoryContext?.SearchSource is IServerModelsSearchSource)
            {
                return false;
            }
            return CurrentCategoryContext?.IsManaged == false && CurrentCategoryContext?.SearchSource.Type != SearchSourceType.IntegratedLibrary;
        }

        private void LibraryReportCommandExecute()
        {
            CommandHelper.RunCommand(() =>
            {
                return commandSender.OpenReport(CurrentCategoryContext.SearchSource.Guid);
            });
        }

        /// <summary>
        /// A local library asks the command sender whether its path can be migrated; any other
        /// source falls back to the import rule, which depends on the editors licence.
        /// </summary>
        private bool CanMigrateLibraryCommandExecute()
        {
            if (CurrentCategoryContext == null)
            {
                return false;
            }

            if (CurrentCategoryContext.SearchSource is ILocalLibrarySearchSource localLibrarySearchSource)
            {
                return commandSender.CanShowMigrateLibraryDialog(localLibrarySearchSource.Path);
            }

            return CanImportLibrary();
        }

        /// <summary>
        /// Mirrors the can-execute rule: a local library opens the migrate dialog for its path,
        /// anything else opens the import file picker.
        /// </summary>
        private void MigrateLibraryCommandExecute()
        {
            if (CurrentCategoryContext.SearchSource is ILocalLibrarySearchSource localLibrarySearchSource)
            {
                commandSender.ShowMigrateLibraryDialog(localLibrarySearchSource.Path);
                return;
            }

            ImportLibrary();
        }

        private bool CanFindSimilarComponentsExecute()
        {
            if (CurrentCategoryContext?.SearchSource is IServerModelsSearchSource)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// With no argument, a new find-similar view model is built from the single selected
        /// component, and nothing happens when none or several are selected. When an existing view
        /// model is passed, as when editing settings, it is reused. In both cases the result
        /// columns are refreshed before the dialog opens.
        /// </summary>
        private void FindSimilarComponentsCommandExecute(FindSimilarComponentsViewModel findSimilarViewModel = null)
        {
            if (currentCategoryContext == null)
            {
                return;
            }

            // Union of the grid's column field names and the source's default fields without
            // duplicates; for example columns [Name, Value] and defaults [Value, Pins] give [Name,
            // Value, Pins]. If the context has no search view model the whole list is null.
            var allAvailableFields = currentCategoryContext.SearchContextViewModel?.SearchResultViewModel?.Columns.Select(x => x.FieldName)
                                                 .Union(currentCategoryContext.SearchSource.DefaultFields)
                                                 .ToList();
            if (findSimilarViewModel == null)
            {
                var baseComponent = CurrentCategoryContext.SearchContextViewModel.SingleSelectedComponent;

                if (baseComponent == null)
                {
                    return;
                }

                // Components with no category id are recorded under the Uncategorized value.
                LastFscComponentCategory = string.IsNullOrEmpty(baseComponent.CategoryId) ? CategoryValue.Uncategorized.Value : baseComponent.CategoryId;
                findSimilarViewModel = new FindSimilarComponentsViewModel(
                    baseComponent,
                    FeatureSupportViewModel,
                    SearchSourcesViewModel,
                    ApplyFindSimilar,
                    originalColumnsToShowInResults: allAvailableFields);

                ComponentSearchAnalytics.TrackFindSimilarDialogOpening(((CategoryValue)CurrentCategoryContext.CategoryViewModel.Value).Value, baseComponent.Name);
            }

            findSimilarViewModel.ColumnsToShowInResults = allAvailableFields;
            var dialogIsAccepted = FindSimilarDialogPresenter.Show(findSimilarViewModel);

            if (!dialogIsAccepted)
            {
                return;
            }

            ApplyFindSimilar(findSimilarViewModel);
        }

        /// <summary>
        /// ApplyFindSimilar is also handed to the view model as a callback; an already applied view
        /// model returns at once, so a second call changes nothing.
        /// </summary>
        private void ApplyFindSimilar(FindSimilarComponentsViewModel findSimilarViewModel)
        {
            if (findSimilarViewModel.IsApplied)
            {
                return;
            }

            IsFscMode = true;
            // The context to return to on cancel is captured only on first entry to find-similar
            // mode, so repeated edits keep the original context.
            if (CurrentFindSimilarViewModel == null)
            {
                previousCategoryContext = currentCategoryContext;
            }

            CurrentFindSimilarViewModel = findSimilarViewModel;
            var appliedFilters = findSimilarViewModel.GetAppliedFilters();
            var appliedSearchSource = findSimilarViewModel.GetAppliedSearchSource();

            // The virtual source is added or replaced and made current before filters are set, so
            // the lines below act on whatever CurrentCategoryContext is after that switch.
            SearchSourcesViewModel.AddOrReplaceVirtualSource(appliedSearchSource);
            SearchSourcesViewModel.SetCurrentSourceContext(appliedSearchSource.Guid);

            // The similarity filters are applied as hidden filters, the origin is pinned, and both
            // filter panel states are opened on the find-similar context.
            CurrentCategoryContext.SearchContextViewModel.SetHiddenFilters(appliedFilters);
            SimilarSearchOriginComponent = findSimilarViewModel.ComponentViewModel;

            CurrentCategoryContext.SearchContextViewModel.FiltersExpanded = true;
            CurrentCategoryContext.SearchContextViewModel.FiltersPopupExpanded = true;
            CurrentCategoryContext.SearchContextViewModel.BreadcrumpsViewModel.UpdateSimilarSearchCrump(findSimilarViewModel.ComponentViewModel);
        }

        /// <summary>
        /// Edits the active find-similar search when one exists, otherwise starts a new one from
        /// the current selection.
        /// </summary>
        private void EditFindSimilarSearchSettingsCommandExecute()
        {
            if (CurrentFindSimilarViewModel != null)
            {
                FindSimilarComponentsCommandExecute(CurrentFindSimilarViewModel);
            }
            else
            {
                FindSimilarComponentsCommandExecute();
            }
        }

        /// <summary>
        /// Leaves find-similar mode. The virtual source and its root category are removed through
        /// the still-current context before switching away, then the previous context is restored,
        /// or the first root category is selected when none was saved. The final refresh is started
        /// without awaiting it.
        /// </summary>
        private void CancelFindSimilarSearchCommandExecute()
        {
            IsFscMode = false;
            SimilarSearchOriginComponent = null;
            CurrentFindSimilarViewModel = null;
            SearchSourcesViewModel.RemoveVirtualSource(CurrentCategoryContext.SearchSource.UniqueId);
            SearchSourcesViewModel.CategoriesPanel.RemoveRootCategory(CurrentCategoryContext.CategoryViewModel);
            CurrentCategoryContext.SearchContextViewModel.BreadcrumpsViewModel.UpdateSimilarSearchCrump(null);

            if (previousCategoryContext != null)
            {
                SearchSourcesViewModel.SetCurrentSourceContext(previousCategoryContext.SearchSource.Guid);
                SearchSourcesViewModel.CategoriesPanel.SetSelected(previousCategoryContext.CategoryViewModel);
            }
            else
            {
                SearchSourcesViewModel.CategoriesPanel.SelectFirstRootCategory();
            }

            CurrentCategoryContext.RefreshContext().ConfigureAwait(false);
        }

        /// <summary>
        /// Rebuilds all search sources while keeping the user's place. Settings are saved first,
        /// the category id, filter presence and search text are captured, sources are recreated,
        /// settings are reloaded, the same category is reselected by id or the first one, and saved
        /// filters are re-applied only if filters or search text were present. With no current
        /// context, only the part request commands are reloaded.
        /// </summary>
        public async Task RefreshAllContexts()
        {
            SaveSettings();
            SimilarSearchOriginComponent = null; // find similar components context should be released

            CategoryContextViewModel categoryContext = currentCategoryContext;
            if (categoryContext != null)
            {
                try
                {
                    ItemSelectionsToRestore = categoryContext.SearchContextViewModel.ComponentDetailsViewModel.GetSelectedItemsInfo();
                    categoryContext.SearchContextViewModel.IsLoading = true; // disable UI updates

                    var categoryId = categoryContext.CategoryViewModel.Id;

                    var hasAnySelectedFilters = categoryContext.SearchContextViewModel.AnySelectedFilters;
                    var hasSearchText = !string.IsNullOrWhiteSpace(SearchBoxViewModel.SearchKeywordFilter.Text);
                    SearchSourcesViewModel.ResetSourcesCache(true);

                    // The details view is held in context-update mode only around source
                    // recreation; the finally block ends it even when recreation throws.
                    categoryContext.SearchContextViewModel?.ComponentDetailsViewModel?.BeginContextUpdate();
                    ParameterFiltersModelsFactory.DisposeFiltersView(ComponentSearchViewModelId);
                    try
                    {
                        await SearchSourcesViewModel.RecreateSourcesAsync(true).ConfigureAwait(true);
                    }
                    catch (System.ServiceModel.CommunicationException e)
                    {
                        // Only communication failures are turned into an error message on the
                        // current context; other exceptions propagate after both finally blocks
                        // have run.
                        CurrentCategoryContext?.SearchContextViewModel?.SetError("Connection error. Try again later.", e);
                    }
                    finally
                    {
                        categoryContext.SearchContextViewModel?.ComponentDetailsViewModel?.EndContextUpdate();
                    }

                    LoadSettings();
                    SearchSourcesViewModel.CategoriesPanel.SelectCategoryByHridOrFirst(categoryId);

                    // Filter settings are restored with search start suppressed, so re-applying
                    // them does not start a search of its own.
                    if(hasAnySelectedFilters || hasSearchText)
                    using (categoryContext.SearchContextViewModel.SuppressSearchStart())
                    {
                            categoryContext.LoadAndApplyFilterSettings();
                    }
                }
                finally
                {
                    // Clears loading on the context captured at the start, which may differ from
                    // the one selected after the rebuild.
                    categoryContext.SearchContextViewModel.IsLoading = false;
                    OnPropertyChanged(nameof(ShowPcbLibsAndModelsMenuHeader));
                }
            }

            ReloadPartRequestCommands();
        }

        /// <summary>
        /// Waits UpdateDataFromServerIndexDelayMs and then rebuilds everything; being async void,
        /// the caller continues at once.
        /// </summary>
        public async void RefreshContentWithDelay()
        {
            await Task.Delay(UpdateDataFromServerIndexDelayMs).ConfigureAwait(true);
            await RefreshAllContexts();
        }

        public void UpdateUnmanagedLibraries()
        {
            SearchSourcesViewModel.ResetLocalLibrarySourcesCache();
            UpdateContexts();
        }

        /// <summary>
        /// Updates sources in place rather than recreating them, then selects the first category
        /// only if the panel needs one.
        /// </summary>
        public void UpdateContexts()
        {
            SearchSourcesViewModel.UpdateSources();
            SearchSourcesViewModel.CategoriesPanel.SelectFirstIfNeeded();
        }

        public async Task RefreshCurrentContext()
        {
            var context = SearchSourcesViewModel.GetCurrentContext();
            await RefreshContext(context);
        }

        /// <summary>
        /// A null context is ignored. Before refreshing, the grid settings of the currently active
        /// context, not necessarily the one passed in, are saved and the search text is cleared.
        /// </summary>
        public async Task RefreshContext(CategoryContextViewModel sourceContext)
        {
            if (sourceContext == null)
            {
                return;
            }

            if (CurrentCategoryContext != null)
            {
                CurrentCategoryContext.SaveGridAreaSettingsForCurrentContext(false);
                SearchBoxViewModel.SearchText = string.Empty;
            }

            await sourceContext.RefreshContext();
        }

        public async Task RefreshContextByName(string name)
        {
            var sourceContext = SearchSourcesViewModel.GetContextByName(name);
            await RefreshContext(sourceContext);
        }

        /// <summary>
        /// Case-insensitive: any .dblib or .libpkg path always triggers a full refresh. Other files
        /// refresh only when a local library context exists for that path; for example
        /// "Parts.SchLib" with no matching context does nothing.
        /// </summary>
        public async Task RefreshLocalLibraryContext(string filePath)
        {
            if (filePath.EndsWith(".dblib", StringComparison.OrdinalIgnoreCase))
            {
                await RefreshAllContexts();
                return;
            }

            if (filePath.EndsWith(".libpkg", StringComparison.OrdinalIgnoreCase))
            {
                await RefreshAllContexts();
            }
            else
            {
                if (SearchSourcesViewModel.GetLocalLibraryContext(filePath) != null)
                {
                    await RefreshAllContexts();
                }
            }
        }

        public void Initialize(FrameworkElement control)
        {
            DragAndDropManager.Initialize(control);
            GenericComponentsTileViewModel.GenericComponentDragAndDropManager.Initialize(control);
        }

        /// <summary>
        /// Replaces the settings object wholesale; changes not yet saved are discarded.
        /// </summary>
        public void LoadSettings()
        {
            settings = optionsManager.LoadSettings();
        }

        /// <summary>
        /// Context-specific settings are saved before the tree states and the main settings object;
        /// nothing is written while saving is suppressed.
        /// </summary>
        public void SaveSettings()
        {
            if (isSettingSavingSupressed)
            {
                return;
            }

            SaveContextRelatedSettings();

            // We need to save IsChecked states of the tree view's tool multi select tree view
            SearchSourcesViewModel.SaveStates();
            optionsManager.SaveSettings(settings);
        }

        /// <summary>
        /// The event is static, so subscribers of every panel instance receive the current
        /// context's source key.
        /// </summary>
        public void RaiseSettingsSavedEvent()
        {
            var key = CurrentCategoryContext.GetCurrentSearchSourceKey();
            SettingsSaved?.Invoke(this, new CategoryContextEventArgs(key));
        }

        /// <summary>
        /// Saves filters, favourite filters, details settings and grid area settings of the active
        /// context without updating it; with no context nothing is saved.
        /// </summary>
        private void SaveContextRelatedSettings()
        {
            if (isSettingSavingSupressed)
            {
                return;
            }

            if (currentCategoryContext != null)
            {
                CurrentCategoryContext.SearchContextViewModel.SaveFiltersSettings();
                CurrentCategoryContext.SearchContextViewModel.SaveFavoriteFiltersSettings();
                CurrentCategoryContext.SearchContextViewModel.ComponentDetailsViewModel.SaveComponentDetailsSettings();
                CurrentCategoryContext.SaveGridAreaSettingsForCurrentContext(updateConext: false);
            }
        }

        public override string ToString()
        {
            return $"Source:{SearchSourcesViewModel};";
        }

        private bool IsLegacyLibrarySupported() => internalOptions.IsLegacyLibrarySupported;

        private bool CanExecuteLibrariesSearch()
        {
            if (CurrentCategoryContext?.SearchSource is IServerModelsSearchSource)
            {
                return false;
            }

            return IsLegacyLibrarySupported();
        }

        private async Task OpenChangeLibrariesDialogAsync()
        {
            if (CommandHelper.RunCommand(() => { return commandSender.AddRemoveLibraries(); }))
            {
                await RefreshAllContexts().ConfigureAwait(true);
            }
        }

        /// <summary>
        /// Handler for the "CategorySelected" event: it records the current context id, then
        /// switches to the context now reported as current. The work is synchronous and a completed
        /// task is returned.
        /// </summary>
        private Task OnSearchSourceChangedAsync()
        {
            SearchSourcesViewModel.SaveCurrentContextId();
            var newContext = SearchSourcesViewModel.GetCurrentContext();
            SetCurrentCategoryContext(newContext);
            return Task.FromResult(0);
        }

        /// <summary>
        /// Pushes the latest-only flag into the current context and returns its filter application
        /// so the caller can await it.
        /// </summary>
        private Task OnShowOnlyLatestChangedAsync()
        {
            CurrentCategoryContext.SearchContextViewModel.IsOnlyLatest = IsShowOnlyLatest;
            return CurrentCategoryContext.SearchContextViewModel.ApplyFiltersAsync();
        }

        public void ActiveDocumentTypeChanged()
        {
            CurrentCategoryContext?.RaiseActiveDocumentTypeChanged();
        }

        private void OnFiltersExpandedChanged()
        {
            // do not save here because filters can be expanded/ collapsed while loading
            if (CurrentCategoryContext?.SearchContextViewModel != null)
            {
                CurrentCategoryContext.SearchContextViewModel.FiltersExpanded = FiltersExpanded;
            }
        }

        private void OnFiltersPopupExpandedChanged()
        {
            // do not save here because filters can be expanded/ collapsed while loading
            if (CurrentCategoryContext?.SearchContextViewModel != null)
            {
                CurrentCategoryContext.SearchContextViewModel.FiltersPopupExpanded = IsFiltersPopupOpen;
            }
        }

        /// <summary>
        /// In compact mode filters appear in a popup, so the popup is opened instead of the inline
        /// panel.
        /// </summary>
        public void ExpandFiltersPanel()
        {
            if (InCompactMode)
            {
                IsFiltersPopupOpen = true;
            }
            else
            {
                FiltersExpanded = true;
            }
        }

        public void NotifyPanelGotFocus()
        {
            SearchBoxViewModel.SearchKeywordFilter.FocusOnSearchText();
        }

        /// <summary>
        /// Called before options are loaded; saving stays blocked until NotifyOptionsLoadingIsDone
        /// completes.
        /// </summary>
        public void NotifyOptionsLoadingInProgress()
        {
            isSettingSavingSupressed = true;
        }

        /// <summary>
        /// The flag is cleared only after the refresh, so the SaveSettings call at the start of
        /// RefreshAllContexts returns without writing; this keeps the freshly loaded options from
        /// being overwritten by the old state. The finally block clears the flag even if the
        /// refresh throws.
        /// </summary>
        public async void NotifyOptionsLoadingIsDone()
        {
            try
            {
                ReloadAllSettings();
                await RefreshAllContexts().ConfigureAwait(true);
            }
            finally
            {
                isSettingSavingSupressed = false;
            }
        }

        public void NotifyOptionsSaveStarting()
        {
            SaveSettings();
        }

        /// <summary>
        /// Reloads the main settings, then the filter, results-grid and details settings of the
        /// active context; with no context only the main settings are reloaded.
        /// </summary>
        private void ReloadAllSettings()
        {
            LoadSettings();
            currentCategoryContext?.LoadFilterSettings();
            currentCategoryContext?.SearchContextViewModel.SearchResultViewModel.ReloadSearchResultSettingsForCurrentContext();
            currentCategoryContext?.SearchContextViewModel.ComponentDetailsViewModel.ReloadSettings();
        }

        public event Action<IEnumerable<ComponentViewModel>> SelectedComponentsChanged;
        /// <summary>
        /// Model preloading is started before subscribers are notified; because it is async void,
        /// the event fires without waiting for it.
        /// </summary>
        public void NotifySelectedComponentsChanged(IEnumerable<ComponentViewModel> selectedComponents)
        {
            InitiateComponentModelsPreLoadingIfRequired(selectedComponents);
            SelectedComponentsChanged?.Invoke(selectedComponents);
        }

        /// <summary>
        /// Preloads only when exactly one managed component is selected and its model previews
        /// aspect is not expanded. Any failure is logged at debug level and swallowed, so selection
        /// never fails because of preloading.
        /// </summary>
        private async void InitiateComponentModelsPreLoadingIfRequired(IEnumerable<ComponentViewModel> selectedComponentViewModels)
        {
            var selectedItems = selectedComponentViewModels.ToArray();
            if (selectedItems.Length != 1 || selectedItems[0].IsManaged == false)
            {
                return;
            }

            var item = selectedItems[0];
            if (item.ComponentDetailsViewModel.Aspects.OfType<ModelPreviewsAspect>().FirstOrDefault()?.IsExpanded ?? false)
            {
                return;
            }

            try
            {
                await item.Component.PreLoadModelsForPlacement();
            }
            catch (Exception e)
            {
                log.Debug($"Error while preloading component models: {e}");
            }
        }

        public bool GetIsEditorsLicenseValue() => SearchSourcesViewModel.CanEditServerData();

        /// <summary>
        /// The notification's item GUIDs are separated by '|', so "a|b" becomes ["a", "b"]. When
        /// the grid reports that some deleted items were not visible in it, a delayed full refresh
        /// follows; when it reports success, or there is no grid, nothing more happens.
        /// </summary>
        public void ProcessEdmNotification(IEDM_Notification notification)
        {
            if (notification.GetCode() == 10) // E_Sync_Code
            {
                List<string> deletedItemGuids = notification.GetDItemGUID().Split('|').ToList();
                bool? result = CurrentCategoryContext?.SearchContextViewModel?.SearchResultViewModel?.RemoveDeletedItemsFromGrid(deletedItemGuids);
                if (result.HasValue && !result.Value)
                {
                    // Some deleted components are not visible in grid
                    RefreshContentWithDelay();
                }
            }
        }

        #region WorkSpaces
        public async void RefreshAvailableWorkSpaces(bool forceRefresh = false)
        {
            // Reading AvailableWorkSpaces here is only safe because workSpacesLoaded is checked
            // first. Once it is true, the getter returns the assigned list.
            if (workSpacesLoaded && AvailableWorkSpaces.Any() && !forceRefresh)
            {
                return;
            }

            try
            {
                workSpacesLoadingStarted = true;
                maxWaitTimePassed = false;
                // Each pass waits on a pool thread for up to about five seconds; the loop ends
                // when workspaces load or when a wait times out.
                while (!afsManager.GetIsWorkspacesLoaded() && !maxWaitTimePassed)
                {
                    await Task.Run(() => { WaitUntilWorkSpacesAreLoaded(); }).ConfigureAwait(true);
                }

                List<IEDMS_UserWorkspaceInfo> workSpaces = afsManager.GetWorkspaces().GetEnumerable().ToList();
                if (workSpaces.Any())
                {
                    // Each workspace becomes a view model built from its subscription GUID and
                    // name, sharing the same manager.
                    availableWorkSpaces = workSpaces.Select(w => new WorkspaceInfoViewModel(w.GetSpaceSubscriptionGuid(), w.GetName(), afsManager)).ToList();
                }
                else
                {
                    availableWorkSpaces = new List<WorkspaceInfoViewModel>();
                }
            }
            finally
            {
                // Set in finally so that AvailableWorkSpaces reports the loaded state, even if
                // GetWorkspaces throws.
                workSpacesLoaded = true;
                OnPropertyChanged(nameof(AvailableWorkSpaces));
                // The unmanaged filters view depends on the workspace list, so it is re-notified
                // together with it.
                OnPropertyChanged(nameof(CurrentUnmanagedFiltersViewType));
            }
        }

        /// <summary>
        /// Polls every 10 ms. The counter adds the nominal sleep time rather than measuring elapsed
        /// time, so after 500 polls (5000 ms) it sets maxWaitTimePassed and returns.
        /// </summary>
        private void WaitUntilWorkSpacesAreLoaded()
        {
            if (!afsManager.GetIsWorkspacesLoaded())
            {
                int counter = 0;
                const int sleepTime = 10;
                int maxWaitTime = (int)TimeSpan.FromSeconds(5).TotalMilliseconds;

                while (!afsManager.GetIsWorkspacesLoaded())
                {
                    if (counter >= maxWaitTime)
                    {
                        maxWaitTimePassed = true;
                        return;
                    }
                    counter += sleepTime;
                    Thread.Sleep(sleepTime);
                }
            }
        }
        public bool DoNotShowCachedDataView
        {
            // Reading creates the setting with a default of false if it does not exist; setting
            // updates the cached value and notifies, but it is saved only when the user confirms
            // the view.
            get => GetSettingValue(nameof(DoNotShowCachedDataView));
            set
            {
                SetSettingValue(nameof(DoNotShowCachedDataView), value);
                OnPropertyChanged(nameof(DoNotShowCachedDataView));
            }
        }

        public bool DoNotShowFirstConnectionView
        {
            get => GetSettingValue(nameof(DoNotShowFirstConnectionView));
            set
            {
                SetSettingValue(nameof(DoNotShowFirstConnectionView), value);
                OnPropertyChanged(nameof(DoNotShowFirstConnectionView));
            }
        }

        /// <summary>
        /// True only with adoption logic on, the view neither dismissed this session nor turned
        /// off, and a managed, online context with an empty keyword box.
        /// </summary>
        public bool IsFirstWorkspaceConnection => UseComponentsAdoptionLogic
                                                  && !firstConnectionViewWasShown
                                                  && !DoNotShowFirstConnectionView
                                                  && CurrentCategoryContext != null
                                                  && CurrentCategoryContext.IsManaged
                                                  && CurrentCategoryContext.IsOnline
                                                  && string.IsNullOrEmpty(CurrentCategoryContext.SearchContextViewModel.SearchKeywordFilter.Text);
        public UnmanagedFiltersViewType CurrentUnmanagedFiltersViewType => GetUnmanagedFiltersViewType();
        /// <summary>
        /// Shown for any unmanaged context under adoption logic except the Similar source used by
        /// find-similar mode.
        /// </summary>
        public bool ShowUnmanagedFiltersPromotion => UseComponentsAdoptionLogic && CurrentCategoryContext != null && !CurrentCategoryContext.IsManaged && !(CurrentCategoryContext.SearchSource.Type == SearchSourceType.Similar);

        /// <summary>
        /// Dismisses the current special view only when it is the first-connection or offline view
        /// and has not already been dismissed; other views are left unchanged.
        /// </summary>
        public void SkipAdoptionLogic()
        {
            switch (CurrentSpecialViewType)
            {
                case SpecialViewType.FirstWorkspaceConnection when !firstConnectionViewWasShown:
                    SetUserChoiceIsMadeAndShowData();
                    break;
                case SpecialViewType.OfflineModeInfo when !offlineCachedViewWasShown:
                    SaveCachedDataChoiceAndExit();
                    break;
            }
        }

        /// <summary>
        /// A checked "do not show" box is persisted; otherwise the setting is set to false in
        /// memory only. Either way the view is hidden for this session and the special-view and
        /// "ShowFilters" bindings are re-notified.
        /// </summary>
        private void SetUserChoiceIsMadeAndShowData()
        {
            if (DoNotShowFirstConnectionView)
            {
                settingsManager.SaveSettings();
            }
            else
            {
                SetSettingValue(nameof(DoNotShowFirstConnectionView), false);
            }

            firstConnectionViewWasShown = true;

            RaiseSpecialOptionsPanelNotifications();
            OnPropertyChanged("ShowFilters");
        }

        /// <summary>
        /// Same pattern as the first-connection view: hide it for this session and persist the
        /// choice only if the box is checked.
        /// </summary>
        private void SaveCachedDataChoiceAndExit()
        {
            offlineCachedViewWasShown = true;
            if (DoNotShowCachedDataView)
            {
                settingsManager.SaveSettings();
            }
            else
            {
                SetSettingValue(nameof(DoNotShowCachedDataView), false);
            }

            RaiseSpecialOptionsPanelNotifications();
        }

        /// <summary>
        /// Sums the cache size of both managers and asks the user to confirm. On OK each cache is
        /// cleared and the current context refreshed; the finally block dismisses the offline view
        /// even if clearing or refreshing fails. Cancel leaves everything as it is.
        /// </summary>
        private async Task ClearCachedData()
        {
            List<ICacheManager> cacheManagers = GetCacheManagers();
            string size = SizeCalculator.GetFormattedSize(cacheManagers.Select(m => m.GetCacheSize()).Sum());
            if (Melnotro.Controls.Wpf.MessageBox.Show("Do you want to clean all cached data for offline use of your server(s)? " + Environment.NewLine + " " + Environment.NewLine +
                                "It’ll free " + size +
                                " on your drive, but also will cause a temporary speed impact, since some data will need to be downloaded and cached afresh.",
                                "Clear Cache", MessageBoxButton.OKCancel, MessageBoxImage.Asterisk) == MessageBoxResult.OK)
            {
                try
                {
                    cacheManagers.ForEach(m => m.ClearCache());
                    await RefreshCurrentContext();
                }
                finally
                {
                    SaveCachedDataChoiceAndExit();
                }
            }
        }

        private List<ICacheManager> GetCacheManagers() => new List<ICacheManager> { EDP.Utils.GetComponentSearchCache() as ICacheManager, EDP.Utils.GetCommentServerModule() as ICacheManager };

        /// <summary>
        /// The first matching view wins, in this order: first connection, generic components, empty
        /// workspace, empty category, offline notice. For example, an empty managed online
        /// workspace with the first-connection view still pending shows the first-connection view.
        /// </summary>
        private SpecialViewType GetSpecialInfoViewType()
        {
            if (IsFirstWorkspaceConnection)
            {
                return SpecialViewType.FirstWorkspaceConnection;
            }

            if (NeedToShowGenericComponents)
            {
                return SpecialViewType.GenericComponents;
            }

            if (IsEmptyWorkspace())
            {
                return SpecialViewType.EmptyWorkspaceLibrary;
            }

            if (IsEmptyCategory())
            {
                return SpecialViewType.NoDataInCategory;
            }

            if (IsOfflineModeWithCachedData())
            {
                return SpecialViewType.OfflineModeInfo;
            }

            return SpecialViewType.None;
        }

        /// <summary>
        /// A managed root category named All means a workspace is connected. Without one, an empty
        /// workspace list means no workspace is available. This reads AvailableWorkSpaces, which
        /// is empty while workspaces are still loading.
        /// </summary>
        private UnmanagedFiltersViewType GetUnmanagedFiltersViewType()
        {
            if (SearchSourcesViewModel.CategoriesPanel.CategoriesCollection.RootScopeCategories
                    .Any(c => c.IsManaged && string.Equals(c.DisplayValue, Melnotro.Edp.Search.Common.View.Properties.Resources.All)))
            {
                return UnmanagedFiltersViewType.WorkspaceConnected;
            }

            if (!AvailableWorkSpaces.Any())
            {
                return UnmanagedFiltersViewType.NoWorkspace;
            }

            return UnmanagedFiltersViewType.IsNotConnectedToWorkspace;
        }

        /// <summary>
        /// Empty workspace and empty category differ only in whether the All category is selected;
        /// both need a zero recursive count and no found components.
        /// </summary>
        private bool IsEmptyWorkspace() => UseComponentsAdoptionLogic
                                           && currentCategoryContext != null
                                           && currentCategoryContext.IsManaged
                                           && currentCategoryContext.IsOnline
                                           && currentCategoryContext.CategoryViewModel.IsAllCategory
                                           && currentCategoryContext.CategoryViewModel.ResultsCountWithSubcategoriesRecursive == 0
                                           && currentCategoryContext.SearchContextViewModel.SearchResultViewModel.FoundComponents.Count == 0;

        private bool IsEmptyCategory() => UseComponentsAdoptionLogic
                                          && currentCategoryContext != null
                                          && currentCategoryContext.IsManaged
                                          && currentCategoryContext.IsOnline
                                          && !currentCategoryContext.CategoryViewModel.IsAllCategory
                                          && currentCategoryContext.CategoryViewModel.ResultsCountWithSubcategoriesRecursive == 0
                                          && currentCategoryContext.SearchContextViewModel.SearchResultViewModel.FoundComponents.Count == 0;

        /// <summary>
        /// Shown for a managed context that is offline, until it is dismissed for the session or
        /// turned off in settings.
        /// </summary>
        private bool IsOfflineModeWithCachedData() => UseComponentsAdoptionLogic
                                                      && !offlineCachedViewWasShown
                                                      && !DoNotShowCachedDataView
                                                      && currentCategoryContext != null
                                                      && currentCategoryContext.IsManaged
                                                      && !currentCategoryContext.IsOnline;

        /// <summary>
        /// Cancelling the file picker does nothing; a chosen file is passed straight to the migrate
        /// dialog.
        /// </summary>
        private void ImportLibrary()
        {
            var dialog = new System.Windows.Forms.OpenFileDialog();
            dialog.Filter = "Library files|*.IntLib;*.SchLib;*.PcbLib;*.DBLib;*.SVNDBLib;";
            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                commandSender.ShowMigrateLibraryDialog(dialog.FileName);
            }
        }

        /// <summary>
        /// Requires an online context and an admin user; a missing server manager or user info
        /// counts as not admin.
        /// </summary>
        private bool CanDeleteSampleData()
        {
            var serverManager = EDP.Utils.GetDXPServerManager();
            bool isAdmin = serverManager != null && serverManager.GetUserInfo()?.GetIsAdmin() == true;
            return IsOnline && isAdmin;
        }

        private bool CanImportLibrary() => GetIsEditorsLicenseValue();

        /// <summary>
        /// After confirmation, the data cleanup settings page of the current source's server host
        /// is opened in the browser and the first-connection view is dismissed; cancelling changes
        /// nothing.
        /// </summary>
        private void DeleteSampleData()
        {
            string message = "Delete Components through Web Browser" + Environment.NewLine + Environment.NewLine +
                             "You can delete existing components through your Workspace's browser interface, which will open at the Admin-Settings-Data Cleanup page. Choose the required item type(s), then press the Delete button. " +
                             Environment.NewLine + Environment.NewLine + "Note – this process can take up to 40 minutes.";
            string caption = "Delete Existing Components";
            if (Melnotro.Controls.Wpf.MessageBox.Show(message, caption, MessageBoxButton.OKCancel, MessageBoxImage.Asterisk) == MessageBoxResult.OK)
            {
                string serverId = currentCategoryContext.SearchSource.Guid;
                ProcessHelper.SafeStartProcess(EDP.Utils.GetDXPServerManager().GetServersSettings().GetServerById(serverId).GetHostName() + "/SettingsManagement#dataCleanup");
                SetUserChoiceIsMadeAndShowData();
            }
        }

        /// <summary>
        /// Both this command and ActivateWorkSpace only open a fixed web page through
        /// SafeStartProcess.
        /// </summary>
        private void LearnMoreAboutCaching()
        {
            ProcessHelper.SafeStartProcess("https://www.vendor.example/documentation/server-data-management");
        }

        private void ActivateWorkSpace()
        {
            ProcessHelper.SafeStartProcess("https://www.vendor.example/workspace/activate-new");
        }

        /// <summary>
        /// Opens the server login UI; if there is no server manager, nothing happens.
        /// </summary>
        private void ConnectToWorkSpace()
        {
            EDP.Utils.GetDXPServerManager()?.LoginWithUI(string.Empty);
        }

        /// <summary>
        /// If no existing or cached setting is found, the value is dropped silently.
        /// </summary>
        private void SetSettingValue(string settingName, bool value)
        {
            ISetting setting = settingsManager.FindExisitingOrCachedSetting<bool>(settingName, value);
            if (setting != null)
            {
                setting.SettingValue = value;
            }
        }

        private bool GetSettingValue(string settingName)
        {
            // Creates the setting with a default of false when it does not exist yet, so an unset
            // choice reads as false.
            return (bool)settingsManager.GetOrCreateSetting<bool>(settingName, false).SettingValue;
        }
        #endregion
    }
}
