/*
 * Hosts the managed main pane and switches its CurrentView among a flat browse view, a folder
 * browse view and a search view. Changes to SearchText in either browse view's search box move the
 * pane into or out of search and start the matching load in the background. The browse-kind
 * selector decides which browse view initialization picks, and a change to it re-initializes the
 * pane once it has been initialized. Flat browse and search share one column collection; after
 * each initialization it gains one column per distinct project parameter name. The chosen browse
 * kind is saved and loaded alongside the child views' own UI settings.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog.Enums;
using System.Threading;
using System.ComponentModel;
using Melnotro.ProjectDialogs.UI.Core;
using Melnotro.ProjectDialogs.UI.ViewModels.Common;
using Melnotro.ProjectDialogs.Interfaces;
using Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog.SearchBox;
using Melnotro.Controls.Wpf;

namespace Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog.MainPane
{
    public class ManagedSearchOrBrowseViewModel : MainPaneBaseViewModel
    {
        private readonly ManagedFolderBrowseViewModel folderBrowseView;
        private readonly ManagedSearchViewModel searchView;
        private readonly IActiveConnectionProvider connectionProvider;

        private readonly ManagedFlatBrowseViewModel flatBrowseView;
        private readonly ManagedBrowseKindSelectorViewModel browseKindSelector;
        private readonly ObservableCollectionEx<ColumnViewModel> flatBrowseAndSearchColumns = new ObservableCollectionEx<ColumnViewModel>();
        private readonly IUISettingsManager uiSettingsManager;

        private string name;
        private MainPaneBaseViewModel currentView;

        public ManagedSearchOrBrowseViewModel(ManagedFlatBrowseViewModel managedFlatBrowse, ManagedFolderBrowseViewModel managedFolderBrowse, ManagedSearchViewModel managedSearch, IActiveConnectionProvider connectionProvider, IUISettingsManager uiSettingsManager)
        {
            flatBrowseView = managedFlatBrowse;
            folderBrowseView = managedFolderBrowse;
            searchView = managedSearch;
            this.connectionProvider = connectionProvider;
            this.uiSettingsManager = uiSettingsManager;

            // The folder view's box also shows breadcrumbs, which are hidden while the view is at
            // its root.
            var folderBrowseSearchBox = new DelayedSearchBoxWithBreadcrumbsViewModel(folderBrowseView)
            {
                HideBreadcrumbWhenAtRoot = true
            };
            folderBrowseSearchBox.PropertyChanged += FolderBrowseSearchBox_PropertyChanged;
            managedFolderBrowse.TopBox = folderBrowseSearchBox;

            var flatBrowseSearchBox = new DelayedSearchBoxViewModel();
            flatBrowseSearchBox.PropertyChanged += FlatBrowseSearchBox_PropertyChanged;
            managedFlatBrowse.TopBox = flatBrowseSearchBox;

            browseKindSelector = new ManagedBrowseKindSelectorViewModel();
            browseKindSelector.PropertyChanged += BrowseKindSelector_PropertyChanged;
            OptionalContent = browseKindSelector;

            // Only Name (width 500) and LastModified (width 150) start visible. Columns built
            // without onSortClickAsync, such as RepositoryFullPath or ServerFolder, get no sort
            // handler.
            flatBrowseAndSearchColumns.AddRangeSuppressChangeEvents(
                new ColumnViewModel("Name", onSortClickAsync: OnSortAsync) { Width = 500 },
                new ColumnViewModel("Description", onSortClickAsync: OnSortAsync) { Visible = false },
                new ColumnViewModel("RepositoryFullPath", captionForMenu: "Repository Path") { Visible = false },
                new ColumnViewModel("CreatedAt", captionForMenu: "Created At", onSortClickAsync: OnSortAsync) { Visible = false},
                new ColumnViewModel("Author", onSortClickAsync: OnSortAsync) {Visible = false},
                new ColumnViewModel("LastModified", captionForMenu: "Last Modified", onSortClickAsync: OnSortAsync) {Width = 150},
                new ColumnViewModel("LastModifiedBy", captionForMenu: "Modified By", onSortClickAsync: OnSortAsync) {Visible = false},
                new ColumnViewModel("RepositoryName", captionForMenu: "Repository Name") { Visible = false},
                new ColumnViewModel("LocalPath", captionForMenu: "Local Path") { Visible = false },
                new ColumnViewModel("HasLocalCopy", captionForMenu: "Local Copy") { Visible = false },
                new ColumnViewModel("ServerFolder", captionForMenu: "Server Folder", onSortClickAsync: null) {Visible = false});

            // Both views receive the same collection instance, so visibility changes and appended
            // parameter columns show up in flat browse and search alike.
            flatBrowseView.Columns = flatBrowseAndSearchColumns;
            searchView.Columns = flatBrowseAndSearchColumns;
        }

        public string ServerName
        {
            // The server name is fetched once and cached. A null result is not cached, so the
            // provider is asked again on the next read.
            get { return name ?? (name = connectionProvider.GetServerName()); }
        }

        public MainPaneBaseViewModel CurrentView
        {
            get { return currentView; }
            // Passing CurrentViewChanged rewires the top box whenever the view is set.
            set { SetAndRun(ref currentView, value, CurrentViewChanged); }
        }

        public override CancellationTokenSource CancellationSource
        {
            // Cancellation belongs to whichever child view is current.
            get { return CurrentView.CancellationSource; }
        }

        protected override async Task DoInitializeAsync(CancellationToken cancellationToken)
        {
            // While search is showing, initialization re-initializes the search view in place.
            // Otherwise it switches to the browse view that BrowseKind selects.
            if (CurrentView != searchView)
            {
                switch (browseKindSelector.BrowseKind)
                {
                    case ManagedBrowseKind.FlatView:
                        CurrentView = flatBrowseView;
                        break;
                    case ManagedBrowseKind.Folders:
                        CurrentView = folderBrowseView;
                        break;
                    default:
                        throw new InvalidOperationException("unknown BrowseKind");
                }
            }

            await CurrentView.InitializeAsync();
            // Parameter columns are taken from the flat browse view's Projects, regardless of
            // which view was just initialized.
            AppendParameterColumns();
        }

        private void AppendParameterColumns()
        {
            // Parameters are collapsed by name, so two projects that both carry a parameter named
            // "Revision" yield one column.
            var parameters = flatBrowseView.Projects
                .SelectMany(param => param.Parameters)
                .DistinctBy(param => param.Name);

            var columnMixer = new ColumnMixer(uiSettingsManager, "OpenProjectDialog", "ManagedFlatBrowseGrid");

            // The mixer adds the parameter-name columns to the shared collection, using the
            // settings stored under the dialog and grid keys passed above.
            columnMixer.AppendColumnsFromFieldNames(this.flatBrowseAndSearchColumns, parameters.Select(param => param.Name));
        }

        private void CurrentViewChanged()
        {
            TopBox = CurrentView.SearchBox;
            // The search view is given the same box as the current view, so it keeps showing the
            // box the search started from.
            searchView.TopBox = CurrentView.SearchBox;
        }

        private void FolderBrowseSearchBox_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "SearchText":
                    // Search mode switches to the search view and loads its first page; otherwise
                    // the pane returns to the folder view and re-initializes it. The flat handler
                    // below differs only in the view it falls back to.
                    CurrentView = SearchBox.IsSearchMode ? (MainPaneBaseViewModel)searchView : folderBrowseView;
                    if (CurrentView == searchView)
                        AsyncTaskRunner.RunAsync(searchView.SearchFirstPageAsync);
                    else
                        AsyncTaskRunner.RunAsync(CurrentView.InitializeAsync);
                    break;
            }
        }

        private void FlatBrowseSearchBox_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "SearchText":
                    CurrentView = SearchBox.IsSearchMode ? (MainPaneBaseViewModel)searchView : flatBrowseView;
                    if (CurrentView == searchView)
                        AsyncTaskRunner.RunAsync(searchView.SearchFirstPageAsync);
                    else
                        AsyncTaskRunner.RunAsync(CurrentView.InitializeAsync);
                    break;
            }
        }

        private bool IsCategoryInitialized
        {
            // This becomes true only after the first DoInitializeAsync sets a view.
            get { return CurrentView != null; }
        }

        private void BrowseKindSelector_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "BrowseKind":
                    // A BrowseKind change before the first initialization, such as one applied by
                    // LoadUISettings, only updates the selector; DoInitializeAsync reads the value
                    // when it runs.
                    if (!IsCategoryInitialized) return;
                    // The search is cancelled first because DoInitializeAsync keeps the search
                    // view whenever it is current, and would otherwise not switch to the chosen
                    // browse view.
                    if (CurrentView == searchView) SearchBox.CancelSearchCommand.Execute(null);
                    AsyncTaskRunner.RunAsync(InitializeAsync);
                    break;
            }
        }

        private Task OnSortAsync()
        {
            // Sorting re-runs the search from its first page. When the server lacks extended
            // project search, it returns a completed task and nothing is re-queried. Any view
            // other than search throws.
            var managedSearchViewModel = CurrentView as ManagedSearchViewModel;
            if (managedSearchViewModel != null)
            {
                if (!connectionProvider.GetIsExtendedProjectSearchSupported())
                {
                    return Task.FromResult(true);
                }
                return managedSearchViewModel.SearchFirstPageAsync();
            }
            throw new InvalidOperationException("OnSortAsync should fire only when current view is Flat Browse or Search");
        }

        internal override void SaveUISettings()
        {
            flatBrowseView.SaveUISettings();
            folderBrowseView.SaveUISettings();
            searchView.SaveUISettings();

            // The browse kind is stored as its enum name under the dialog's settings key.
            uiSettingsManager.SaveProperty("OpenProjectDialog", "ManagedBrowseKind", browseKindSelector.BrowseKind.ToString());
        }

        internal override void LoadUISettings()
        {
            flatBrowseView.LoadUISettings();
            folderBrowseView.LoadUISettings();
            searchView.LoadUISettings();

            var browseKind = uiSettingsManager.LoadProperty("OpenProjectDialog", "ManagedBrowseKind", browseKindSelector.BrowseKind.ToString());
            ManagedBrowseKind kind;
            // The current kind is both the load default and the fallback. A stored "Folders"
            // selects Folders, while an unparsable value leaves the kind unchanged.
            browseKindSelector.BrowseKind = Enum.TryParse(browseKind, out kind) ? kind : browseKindSelector.BrowseKind;
        }
    }
}
