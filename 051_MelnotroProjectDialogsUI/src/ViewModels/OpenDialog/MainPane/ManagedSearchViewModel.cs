/*
 * Grid pane that searches server-managed projects one page at a time. SearchFirstPageAsync and
 * SearchNextPageAsync reset or advance the page and clear IsInitialized, then go through the base
 * InitializeAsync. That call reaches DoInitializeAsync, which builds FindProjectsArgs from the
 * search text, the page and the sorted column, then appends the results to Projects. The selected
 * project, or the pane itself when none is selected, is passed to the shared selected-item
 * manager.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Melnotro.Controls.Wpf;
using Melnotro.Dxp.Classes;
using Melnotro.ProjectDialogs.Interfaces;
using Melnotro.ProjectDialogs.Interfaces.Dto;
using Melnotro.ProjectDialogs.UI.ViewModels.Common;
using Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog.Interfaces;
using Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog.MainPane.ManagedEntities;

namespace Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog.MainPane
{
    public class ManagedSearchViewModel : GridPaneBaseViewModel, IManagedFolderViewModel<ProjectViewModel>
    {
        /// <summary>
        /// With TotalCount 120, the next page is allowed from page 1 (50 &lt; 120) and page 2 (100
        /// &lt; 120), but not from page 3 (150).
        /// </summary>
        protected const int PageSize = 50;

        protected readonly IProjectsProvider ProjectsProvider;
        protected readonly IActiveConnectionProvider ActiveConnectionProvider;
        protected readonly ISelectedItemManagerViewModel SelectedItemManager;
        protected readonly IUISettingsManager UiSettingsManager;
        protected readonly ProjectViewModelFactory ProjectViewModelFactory;
        private ProjectViewModel selectedProject;
        private int pageNumber;
        private int totalCount;

        /// <summary>
        /// Maps grid field names to server sort fields. A sorted column that is not in this map
        /// leaves OrderBy unset.
        /// </summary>
        protected static readonly Dictionary<string, string> DomainToServerFieldMap = new Dictionary
            <string, string>
            {
                { "Name", "NAME"},
                { "Description", "DESCRIPTION"},
                { "CreatedAt", "CREATEDAT"},
                { "Author", "CreatorFirstName"},
                { "LastModified", "LASTMODIFIEDAT"},
                { "LastModifiedBy", "ModifiedByFirstName"},
            };
        public ObservableCollectionEx<ProjectViewModel> Projects { get; } = new ObservableCollectionEx<ProjectViewModel>();

        public ManagedSearchViewModel(IProjectsProvider projectsProvider, IActiveConnectionProvider activeConnectionProvider, ISelectedItemManagerViewModel selectedItemManager, ManagedProjectContextMenuViewModel contextMenu, IUISettingsManager uiSettingsManager, ProjectViewModelFactory projectViewModelFactory)
        {
            ProjectsProvider = projectsProvider;
            ActiveConnectionProvider = activeConnectionProvider;
            SelectedItemManager = selectedItemManager;
            UiSettingsManager = uiSettingsManager;
            ProjectViewModelFactory = projectViewModelFactory;
            ProjectContextMenu = contextMenu;
            SearchFirstPageCommand = new AsyncCommand(SearchFirstPageAsync, false, false);
            SearchNextPageCommand = new AsyncCommand(SearchNextPageAsync, CanSearchNextPage, false, false);
            OpenSelectedItemCommand = selectedItemManager.OpenCommand;
            CustomUnboundColumnDataCommand = new UnboundColumnCommand(this);
        }

        public ProjectViewModel SelectedProject
        {
            get => selectedProject;
            set => SetAndRun(ref selectedProject, value, OnSelectedChanged);
        }

        public int PageNumber
        {
            get => pageNumber;
            set => Set(ref pageNumber, value);
        }

        public int TotalCount
        {
            get => totalCount;
            set => Set(ref totalCount, value);
        }

        public AsyncCommand SearchFirstPageCommand { get; }
        public AsyncCommand SearchNextPageCommand { get; }

        public ICommand OpenSelectedItemCommand { get; }
        public UnboundColumnCommand CustomUnboundColumnDataCommand { get; }
        public ManagedProjectContextMenuViewModel ProjectContextMenu { get; }

        /// <summary>
        /// Falls back to the pane itself when no project is selected.
        /// </summary>
        protected NotifyPropertyChangedBase SelectedEntity => (NotifyPropertyChangedBase)SelectedProject ?? this;

        protected bool IsInitialized { get; set; }

        protected override async Task DoInitializeAsync(CancellationToken cancellationToken)
        {
            var sw = Stopwatch.StartNew();
            // Runs before the early return, so the selection manager is refreshed even when
            // nothing is fetched.
            SelectedItemManager.Entity = SelectedEntity;

            // Returns with no fetch when already loaded or when there is no connection; the search
            // methods clear IsInitialized to force a reload.
            if (IsInitialized || !ActiveConnectionProvider.IsConnected) return;

            // StartIndex gets PageNumber - 1, so page 1 sends 0 and page 2 sends 1.
            var args = new FindProjectsArgs
            {
                Filter = SearchBox.SearchText,
                StartIndex = PageNumber - 1,
                CountPerPage = PageSize,
                IsServerSearchSupported = ActiveConnectionProvider.GetIsExtendedProjectSearchSupported()
            };

            // Only the first column that has a sort order decides the server ordering.
            var sortedColumn = Columns.FirstOrDefault(column => column.SortOrder != DevExpress.Data.ColumnSortOrder.None);

            string serverFieldSortedBy;
            if (sortedColumn != null && DomainToServerFieldMap.TryGetValue(sortedColumn.FieldName, out serverFieldSortedBy))
            {
                args.OrderBy = serverFieldSortedBy;
                args.OrderByAsc = sortedColumn.SortOrder == DevExpress.Data.ColumnSortOrder.Ascending;
            }

            var result = await ProjectsProvider.FindProjectsAsync(args);

            // A run that a newer search cancelled drops its results, so they are not appended to
            // the newer list.
            if (cancellationToken.IsCancellationRequested)
                return;

            // The factory may update its repository list only while these view models are created;
            // the finally block turns that off even if creation throws.
            ProjectViewModelFactory.SetCanUpdateRepositoryList(true);

            try
            {
                // Appends rather than replaces, so pages build up. SearchFirstPageAsync clears the
                // list for a new search.
                Projects.AddRangeSuppressChangeEvents(result.Projects.Select(project => ProjectViewModelFactory.Create(project)));
                TotalCount = result.TotalCount;
            }
            finally
            {
                ProjectViewModelFactory.SetCanUpdateRepositoryList(false);
            }

            // Set only after a successful load; an exception leaves it false, so the next
            // InitializeAsync tries again.
            IsInitialized = true;
            sw.Stop();
            PerformanceAnalytics.TrackServerPerformanceScopeFeatureValue("OpenProjectDialog.Load.Server", Convert.ToInt32(sw.ElapsedMilliseconds));
        }

        internal Task SearchFirstPageAsync()
        {
            // Results, selection and page are reset before InitializeAsync so the first page
            // starts from an empty list.
            Projects.Clear();
            SelectedProject = null;
            PageNumber = 1;
            IsInitialized = false;

            return InitializeAsync();
        }

        private Task SearchNextPageAsync()
        {
            PageNumber++;
            IsInitialized = false;

            return InitializeAsync();
        }

        /// <summary>
        /// Enables SearchNextPageCommand only while rows are left beyond the pages already loaded.
        /// </summary>
        private bool CanSearchNextPage()
        {
            return PageNumber * PageSize < TotalCount;
        }

        private void OnSelectedChanged()
        {
            SelectedItemManager.Entity = SelectedEntity;
        }

        internal override void SaveUISettings()
        {
        }

        internal override void LoadUISettings()
        {
        }

        /// <summary>
        /// Uses ElementAt, so an index outside Projects throws ArgumentOutOfRangeException.
        /// </summary>
        public ProjectViewModel ProjectAt(int index)
        {
            return Projects.ElementAt(index);
        }
    }
}
