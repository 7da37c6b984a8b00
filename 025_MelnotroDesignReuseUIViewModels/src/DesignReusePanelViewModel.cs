/*
 * Drives the design-reuse panel. It keeps one folder view model per reuse-items provider and one
 * flat list of all their items, and shows both through WPF collection views that filter and sort
 * them. Initialize subscribes to every provider available at that moment and starts an
 * asynchronous refresh for each. Each refresh first removes that provider's items; the load
 * callback then creates or syncs its folder and appends its items again. Provider-list changes and
 * item-change events go back through the same refresh path. The item view shows only items of the
 * current folder that pass the kind toggles and the search text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using Melnotro.Controls.Wpf;
using Melnotro.DesignReuse.Contracts;
using Melnotro.DesignReuse.Contracts.Callbacks;
using Melnotro.DesignReuse.Contracts.Enums;
using Melnotro.DesignReuse.Contracts.Events;
using Melnotro.DesignReuse.Contracts.Interfaces.DataProviders;
using Melnotro.DesignReuse.Contracts.Interfaces.Services;
using RT_ClientServerInterface;

namespace Melnotro.DesignReuse.UI.ViewModels
{
    public class DesignReusePanelViewModel : NotifyPropertyChangedBase
    {
        private readonly IReuseItemsProvidersManager reuseItemsProvidersManager;
        /// <summary>
        /// Holds one folder per provider whose data has loaded successfully. Folders are added only
        /// in SetDataFromDataProvider and removed only when a provider drops out of the manager's
        /// list.
        /// </summary>
        private readonly ObservableCollectionEx<ReuseItemsFolderViewModel> reuseItemsFolders;
        /// <summary>
        /// Flat list of the items of every folder; the item view's filter narrows it to the current
        /// folder, so switching folders needs no reload.
        /// </summary>
        private readonly ObservableCollectionEx<BaseReuseItemViewModel> reuseItems;

        private bool showLocalSnippets;
        private bool showReuseBlocks = true;
        private bool showSchematicSnippets = true;
        private bool showPCBSnippets = true;
        private string searchText;
        private ReuseItemsFolderViewModel currentReuseItemsFolder;
        /// <summary>
        /// Starts as NameAsc, the first enum member, which matches the Name ascending sort
        /// description added in the constructor.
        /// </summary>
        private SortOrder sortingOrder;
        private bool showSortMenu;
        /// <summary>
        /// Set once by Initialize; until then provider-list notifications are ignored, because
        /// Initialize picks up every provider available at that time.
        /// </summary>
        private bool initialized;

        public DesignReusePanelViewModel(IReuseItemsProvidersManager reuseItemsProvidersManager,
            IDesignReuseUIService designReuseUiService)
        {
            this.reuseItemsProvidersManager = reuseItemsProvidersManager;
            // Subscribed here, before Initialize, but the handler does nothing until initialized
            // is true.
            this.reuseItemsProvidersManager.AvailableDataProvidersListUpdated += OnAvailableDataProvidersListUpdated;

            // The lambda is needed because RefreshData takes an optional provider; calling it with
            // none reloads every available provider.
            RefreshDataCommand = new SimpleCommand(() => RefreshData());
            SetSnippetsFoldersCommand = new SimpleCommand(SetSnippetsFolders);
            LearnMoreCommand = new SimpleCommand(LearnMore);
            CreateReuseBlockCommand = new SimpleCommand(CreateReuseBlock);
            SortByNameAscCommand = new SimpleCommand(() => UpdateSorting(SortOrder.NameAsc));
            SortByNameDscCommand = new SimpleCommand(() => UpdateSorting(SortOrder.NameDsc));
            SortByPublishDateAscCommand = new SimpleCommand(() => UpdateSorting(SortOrder.PublishDateAsc));
            SortByPublishDateDscCommand = new SimpleCommand(() => UpdateSorting(SortOrder.PublishDateDsc));

            // Assigned to the field directly rather than through the property, so no view refresh
            // or folder reselection runs before the views below exist.
            showLocalSnippets = true;

            reuseItemsFolders = new ObservableCollectionEx<ReuseItemsFolderViewModel>();
            // GetDefaultView returns the shared default view of the collection, so the filter and
            // sort set here apply to every binding to that collection.
            ReuseItemsFoldersViewSource = CollectionViewSource.GetDefaultView(reuseItemsFolders);
            // Descending sort on ConnectionType orders folders by the enum's underlying value,
            // highest first; which folder comes first therefore follows how ConnectionType is
            // numbered.
            ReuseItemsFoldersViewSource.SortDescriptions.Add(new SortDescription("ConnectionType",
                ListSortDirection.Descending));

            ReuseItemsFoldersViewSource.Filter = o =>
            {
                ReuseItemsFolderViewModel item = o as ReuseItemsFolderViewModel;
                // File-based folders are hidden while ShowLocalSnippets is off; objects that are
                // not folders are always rejected.
                return item != null && (ShowLocalSnippets || item.DataProvider.ConnectionType != ConnectionType.File);
            };

            reuseItems = new ObservableCollectionEx<BaseReuseItemViewModel>();
            ReuseItemsViewSource = CollectionViewSource.GetDefaultView(reuseItems);
            ReuseItemsViewSource.Filter = o => ItemsFilter(o as BaseReuseItemViewModel);
            ReuseItemsViewSource.SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));

            PopupPlacementCallback = CustomPlacePopup;
            this.DesignReuseUiService = designReuseUiService;
        }

        /// <summary>
        /// Checks run in order, and any failure hides the item: a current folder must exist and be
        /// visible, must contain the item, and the item's kind must be switched on. Only then is
        /// the search applied, as a case-insensitive substring match on Name or Description; for
        /// example, "amp" matches a Name of "Preamp". An empty search shows every item that passed
        /// the earlier checks.
        /// </summary>
        private bool ItemsFilter(BaseReuseItemViewModel item)
        {
            if (item == null || CurrentReuseItemsFolder == null)
                return false;

            if (!ShowLocalSnippets && CurrentReuseItemsFolder.DataProvider.ConnectionType == ConnectionType.File)
                return false;

            if (!CurrentReuseItemsFolder.HasItem(item))
                return false;

            if (SkipReuseBlocks(item) || SkipSchematicSnippets(item) || SkipPCBSnippets(item))
                return false;

            if (string.IsNullOrEmpty(SearchText))
                return true;

            if (!string.IsNullOrEmpty(item.Name) &&
                item.Name.IndexOf(SearchText, StringComparison.OrdinalIgnoreCase) >= 0)
                return true;

            if (!string.IsNullOrEmpty(item.Description) &&
                item.Description.IndexOf(SearchText, StringComparison.OrdinalIgnoreCase) >= 0)
                return true;

            return false;
        }

        /// <summary>
        /// An item that is not a single model counts as a reuse block, and single models are split
        /// by Kind. A single model of any other Kind is not skipped by any of these three checks.
        /// </summary>
        private bool SkipReuseBlocks(BaseReuseItemViewModel item)
        {
            return !item.IsSingleModel && !showReuseBlocks;
        }

        private bool SkipSchematicSnippets(BaseReuseItemViewModel item)
        {
            return item.IsSingleModel && item.Kind == TSnippetKind.Schematic &&
                   !showSchematicSnippets;
        }

        private bool SkipPCBSnippets(BaseReuseItemViewModel item)
        {
            return item.IsSingleModel && item.Kind == TSnippetKind.Pcb &&
                   !showPCBSnippets;
        }

        /// <summary>
        /// When the sender is not a provider, the provider is inferred from the event arguments.
        /// GUIDs point to the first folder that is neither file-based nor Unknown, and a folder
        /// path points to the first file-based folder. Only providers that already have a folder
        /// can be found this way. If none is found, nothing reloads, but HasAnyCurrentReuseItem is
        /// still raised.
        /// </summary>
        private void ReuseItemsProvider_ReuseItemChanged(object sender, ReuseItemChangedEventArgs e)
        {
            IReuseItemsProvider provider = sender as IReuseItemsProvider;
            if (provider == null)
            {
                if (e.ItemsGuids?.Any() == true)
                {
                    provider = reuseItemsFolders
                        .FirstOrDefault(f => f.DataProvider.ConnectionType != ConnectionType.File && f.DataProvider.ConnectionType != ConnectionType.Unknown)?
                        .DataProvider;
                }
                else if (!string.IsNullOrEmpty(e.ItemFolderPath))
                {
                    provider = reuseItemsFolders
                        .FirstOrDefault(f => f.DataProvider.ConnectionType == ConnectionType.File)?
                        .DataProvider;
                }
            }

            if (provider != null)
            {
                RefreshData(provider);
            }

            RaisePropertyChanged(nameof(HasAnyCurrentReuseItem));
        }

        /// <summary>
        /// Must be called before anything loads. A second call does nothing, so handlers are never
        /// attached twice through this path.
        /// </summary>
        internal void Initialize()
        {
            if (!initialized)
            {
                foreach (IReuseItemsProvider dataProvider in reuseItemsProvidersManager.AvailableDataProviders)
                {
                    dataProvider.ReuseItemChanged += ReuseItemsProvider_ReuseItemChanged;
                    dataProvider.ReuseItemsChanged += ReuseItemsProvider_ReuseItemsChanged;
                    RefreshProviderData(dataProvider);
                }

                initialized = true;
            }
        }

        /// <summary>
        /// A change to the item set only re-runs the filter and sort; it does not reload data.
        /// </summary>
        private void ReuseItemsProvider_ReuseItemsChanged(object sender, EventArgs e)
        {
            ReuseItemsViewSource?.Refresh();
        }

        private IDesignReuseUIService DesignReuseUiService { get; }

        #region Binded properties

        public ICollectionView ReuseItemsFoldersViewSource { get; }
        public ICollectionView ReuseItemsViewSource { get; }

        public ReuseItemsFolderViewModel CurrentReuseItemsFolder
        {
            get { return currentReuseItemsFolder; }
            set
            {
                if (Set(ref currentReuseItemsFolder, value))
                {
                    // Clearing the search also refreshes the item view through the SearchText
                    // setter, and that refresh is what applies the new folder to the filter.
                    SearchText = string.Empty;
                    RaisePropertyChanged(nameof(HasAnyCurrentReuseItem));
                    RaisePropertyChanged(nameof(IsBusy));
                }
            }
        }

        /// <summary>
        /// False when no folder is selected.
        /// </summary>
        public bool HasAnyCurrentReuseItem => (CurrentReuseItemsFolder?.AllReuseItemsCount ?? 0) > 0;
        public bool CanCreateReuseBlock => Utils.IsReuseBlocksFeatureAvailable(Utils.GetLoggedinVault());

        /// <summary>
        /// With no folder, the null-conditional yields null, and null == false is false, so the
        /// panel is busy only while the current folder's provider reports IsLoaded as false.
        /// </summary>
        public bool IsBusy => CurrentReuseItemsFolder?.DataProvider.IsLoaded == false;

        public bool ShowLocalSnippets
        {
            get { return showLocalSnippets; }
            set
            {
                Set(ref showLocalSnippets, value);
                // Both views are refreshed before the check below, so the folder enumeration there
                // already reflects the new filter.
                ReuseItemsFoldersViewSource?.Refresh();
                ReuseItemsViewSource?.Refresh();
                // Turning local snippets on with no folder selected picks the first visible
                // folder. Turning them off while a file-based folder is current moves to the first
                // remaining visible folder, or to null if there is none.
                if ((showLocalSnippets && CurrentReuseItemsFolder == null) ||
                    (!showLocalSnippets && CurrentReuseItemsFolder?.DataProvider?.ConnectionType == ConnectionType.File))
                {
                    CurrentReuseItemsFolder = ReuseItemsFoldersViewSource.OfType<ReuseItemsFolderViewModel>()
                        .FirstOrDefault();
                }
            }
        }

        public string SearchText
        {
            get => searchText;
            set
            {
                Set(ref searchText, value);
                ReuseItemsViewSource?.Refresh();
            }
        }

        public bool AllFiltersOn
        {
            get => ShowReuseBlocks && ShowSchematicSnippets && ShowPCBSnippets;
            // Setting false does nothing; setting true switches all three kind toggles on, and
            // each toggle raises its own notifications.
            set
            {
                if (value)
                {
                    ShowReuseBlocks = true;
                    ShowSchematicSnippets = true;
                    ShowPCBSnippets = true;
                }
            }
        }

        public bool ShowReuseBlocks
        {
            get => showReuseBlocks;
            set
            {
                // If both other kinds are already off, turning this one off is ignored, so at
                // least one of the three kinds always stays visible.
                if (!value && !showSchematicSnippets && !showPCBSnippets) return;

                if (Set(ref showReuseBlocks, value))
                {
                    // AllFiltersOn is derived from the three toggles, so it is re-notified
                    // whenever one of them changes.
                    OnPropertyChanged(nameof(AllFiltersOn));
                    ReuseItemsViewSource?.Refresh();
                }
            }
        }

        public bool ShowSchematicSnippets
        {
            get => showSchematicSnippets;
            set
            {
                if (!value && !showReuseBlocks && !showPCBSnippets) return;

                if (Set(ref showSchematicSnippets, value))
                {
                    OnPropertyChanged(nameof(AllFiltersOn));
                    ReuseItemsViewSource?.Refresh();
                }
            }
        }

        public bool ShowPCBSnippets
        {
            get => showPCBSnippets;
            set
            {
                if (!value && !showReuseBlocks && !showSchematicSnippets) return;

                if (Set(ref showPCBSnippets, value))
                {
                    OnPropertyChanged(nameof(AllFiltersOn));
                    ReuseItemsViewSource?.Refresh();
                }
            }
        }

        public string PanelSortingOrder
        {
            get
            {
                // Maps the current sort to its localized label; any unlisted value falls back to
                // the name-ascending label.
                switch (sortingOrder)
                {
                    case SortOrder.NameAsc: 
                        return Properties.Strings.SortNameAsc;
                    case SortOrder.NameDsc:
                        return Properties.Strings.SortNameDsc;
                    case SortOrder.PublishDateAsc:
                        return Properties.Strings.SortPublishDateAsc;
                    case SortOrder.PublishDateDsc:
                        return Properties.Strings.SortPublishDateDsc;
                    default:
                        return Properties.Strings.SortNameAsc;
                }
            }
        }

        public bool ShowSortMenu
        {
            get { return showSortMenu; }
            set
            {
                Set(ref showSortMenu, value);
            }
        }

        public ICommand RefreshDataCommand { get; }
        public ICommand SetSnippetsFoldersCommand { get; }
        public ICommand LearnMoreCommand { get; }
        public ICommand CreateReuseBlockCommand { get; }
        public ICommand SortByNameAscCommand { get; }
        public ICommand SortByNameDscCommand { get; }
        public ICommand SortByPublishDateAscCommand { get; }
        public ICommand SortByPublishDateDscCommand { get; }
        public CustomPopupPlacementCallback PopupPlacementCallback { get; }
        #endregion

        /// <summary>
        /// A non-null AddedProvider is subscribed and loaded. Any other notification is treated as
        /// a removal: every folder whose provider is no longer in the manager's list loses its
        /// items, its subscriptions and the folder itself. ToList takes a snapshot because
        /// RemoveProviderData removes entries from reuseItemsFolders while the loop runs.
        /// </summary>
        private void OnAvailableDataProvidersListUpdated(object sender, AvailableDataProvidersChangedEventArgs e)
        {
            if (initialized)
            {
                if (e.AddedProvider != null)
                {
                    e.AddedProvider.ReuseItemChanged += ReuseItemsProvider_ReuseItemChanged;
                    e.AddedProvider.ReuseItemsChanged += ReuseItemsProvider_ReuseItemsChanged;
                    RefreshData(e.AddedProvider);
                }
                else
                {
                    List<IReuseItemsProvider> availableProviders = reuseItemsProvidersManager.AvailableDataProviders;
                    foreach (IReuseItemsProvider dataProvider in reuseItemsFolders
                        .Select(f => f.DataProvider)
                        .Where(dp => !availableProviders.Contains(dp))
                        .ToList())
                    {
                        RemoveProviderData(dataProvider, true);
                    }
                }

                RaisePropertyChanged(nameof(CanCreateReuseBlock));
            }
        }

        /// <summary>
        /// With a provider, only that provider is reloaded and the method returns early. Without
        /// one, every available provider is reloaded.
        /// </summary>
        private void RefreshData(IReuseItemsProvider reuseItemsDataProvider = null)
        {
            if (reuseItemsDataProvider != null)
            {
                RefreshProviderData(reuseItemsDataProvider);
                return;
            }

            foreach (IReuseItemsProvider dataProvider in reuseItemsProvidersManager.AvailableDataProviders)
            {
                RefreshProviderData(dataProvider);
            }

            RaisePropertyChanged(nameof(HasAnyCurrentReuseItem));
        }

        private void RefreshProviderData(IReuseItemsProvider reuseItemsDataProvider)
        {
            // The old items are removed before the reload, because the load callback appends the
            // folder's items again and would otherwise duplicate them. The folder itself is kept.
            RemoveProviderData(reuseItemsDataProvider);
            reuseItemsDataProvider.AsyncRefreshProviderData(OnReuseItemsProviderDataLoaded);
            // Raised after the asynchronous load starts, so IsBusy can report the provider as not
            // yet loaded.
            RaisePropertyChanged(nameof(IsBusy));
            RaisePropertyChanged(nameof(HasAnyCurrentReuseItem));
        }

        /// <summary>
        /// With removeProvider false, only the provider's items are removed, and its folder and
        /// subscriptions stay. With true, the handlers are also detached and the folder is removed.
        /// If that folder was current, selection moves to the first remaining folder in collection
        /// order, without checking the visibility filter.
        /// </summary>
        private void RemoveProviderData(IReuseItemsProvider dataProvider, bool removeProvider = false)
        {
            ReuseItemsFolderViewModel knownFolder = reuseItemsFolders.FirstOrDefault(f => f.IsProvider(dataProvider));
            if (knownFolder == null)
                return;

            // ToList snapshots the matching items so that reuseItems can be modified inside the
            // loop.
            foreach (BaseReuseItemViewModel reuseItem in reuseItems.Where(i => knownFolder.HasItem(i)).ToList())
            {
                reuseItems.Remove(reuseItem);
            }

            if (removeProvider)
            {
                knownFolder.DataProvider.ReuseItemChanged -= ReuseItemsProvider_ReuseItemChanged;
                knownFolder.DataProvider.ReuseItemsChanged -= ReuseItemsProvider_ReuseItemsChanged;

                reuseItemsFolders.Remove(knownFolder);
                if (CurrentReuseItemsFolder?.IsProvider(dataProvider) == true)
                    CurrentReuseItemsFolder = reuseItemsFolders.FirstOrDefault();
            }
        }

        /// <summary>
        /// Completion callback passed to AsyncRefreshProviderData. IsBusy and
        /// HasAnyCurrentReuseItem are raised whether the load succeeded or failed, so the busy
        /// state clears either way.
        /// </summary>
        private void OnReuseItemsProviderDataLoaded(IReuseItemsProvider dataProvider, bool isSuccess,
            string errorMessage)
        {
            if (isSuccess)
            {
                SetDataFromDataProvider(dataProvider);

                if (CurrentReuseItemsFolder == null)
                {
                    // Prefers the first non-file folder: with folders [file, workspace], the
                    // workspace one is chosen; with only a file folder, that one is chosen.
                    CurrentReuseItemsFolder = reuseItemsFolders.FirstOrDefault(f =>
                                                  f.DataProvider.ConnectionType != ConnectionType.File) ??
                                              reuseItemsFolders.FirstOrDefault();
                }
            }
            else
            {
                Melnotro.Controls.Wpf.MessageBox.ShowError($"Error loading Design Reuse items from '{dataProvider.Name}':\n{errorMessage}", "Error");
            }

            RaisePropertyChanged(nameof(IsBusy));
            RaisePropertyChanged(nameof(HasAnyCurrentReuseItem));
        }

        /// <summary>
        /// Looks up the provider's folder; a new folder is initialized and added, and an existing
        /// one is synced with its provider. Non-file providers also start an asynchronous model
        /// load. The folder's items are then appended to the flat list.
        /// </summary>
        private void SetDataFromDataProvider(IReuseItemsProvider dataProvider)
        {
            ReuseItemsFolderViewModel folder = reuseItemsFolders.FirstOrDefault(f => f.IsProvider(dataProvider));

            if (folder == null)
            {
                folder = new ReuseItemsFolderViewModel(dataProvider, DesignReuseUiService);
                folder.Init();
                reuseItemsFolders.Add(folder);
            }
            else
            {
                folder.SyncWithProvider();
            }

            if (dataProvider.ConnectionType != ConnectionType.File)
            {
                dataProvider.AsyncLoadReuseItemsModels();
            }

            reuseItems.AddRangeSuppressChangeEvents(folder.AllReuseItems);
        }

        /// <summary>
        /// Uses the first file-based provider. Nothing happens if there is none, and the provider
        /// is reloaded only when ConfigFolders returns true.
        /// </summary>
        private void SetSnippetsFolders()
        {
            IReuseItemsProvider localReuseItemsProvider =
                reuseItemsProvidersManager.AvailableDataProviders.FirstOrDefault(p =>
                    p.ConnectionType == ConnectionType.File);
            if (localReuseItemsProvider?.ConfigFolders() == true)
            {
                RefreshData(localReuseItemsProvider);
            }
        }

        private void CreateReuseBlock()
        {
            Utils.CreateReuseBlock();
        }

        /// <summary>
        /// Places the popup right-aligned under its target. For example, with a target 200 wide and
        /// 30 high and a popup 150 wide, the popup's corner goes to (50, 30).
        /// </summary>
        private CustomPopupPlacement[] CustomPlacePopup(Size popupSize, Size targetSize, Point offset)
        {
            return new[]
            {
                new CustomPopupPlacement(
                    new Point(targetSize.Width - popupSize.Width, targetSize.Height),
                    PopupPrimaryAxis.Horizontal)
            };
        }

        /// <summary>
        /// Sort descriptions are rebuilt only when the order actually changes. The menu is closed
        /// and the view refreshed on every call. Both publish-date orders sort on LastModifiedDate.
        /// </summary>
        private void UpdateSorting(SortOrder order)
        {
            if (order != sortingOrder)
            {
                sortingOrder = order;
                OnPropertyChanged(nameof(PanelSortingOrder));

                ReuseItemsViewSource.SortDescriptions.Clear();

                switch (order)
                {
                    case SortOrder.NameAsc:
                        ReuseItemsViewSource.SortDescriptions.Add(new SortDescription("Name",
                            ListSortDirection.Ascending));
                        break;
                    case SortOrder.NameDsc:
                        ReuseItemsViewSource.SortDescriptions.Add(new SortDescription("Name",
                            ListSortDirection.Descending));
                        break;
                    case SortOrder.PublishDateAsc:
                        ReuseItemsViewSource.SortDescriptions.Add(new SortDescription("LastModifiedDate",
                            ListSortDirection.Ascending));
                        break;
                    case SortOrder.PublishDateDsc:
                        ReuseItemsViewSource.SortDescriptions.Add(new SortDescription("LastModifiedDate",
                            ListSortDirection.Descending));
                        break;
                }
            }

            ShowSortMenu = false;
            ReuseItemsViewSource?.Refresh();
        }

        private void LearnMore()
        {
            HelpLogic.ShowHelp("DesignReuse", "DesignReusePanel");
        }

        private enum SortOrder
        {
            NameAsc,
            NameDsc,
            PublishDateAsc,
            PublishDateDsc
        }
    }
}
