/*
 * Fills one grid with all of the server's projects on the first InitializeAsync that finds a
 * connection, and keeps that list afterwards. Each project becomes a ProjectViewModel from the
 * factory. The selected project, or the pane itself when none is selected, is published to the
 * shared selection manager. Column states are loaded and saved under the flat browse grid name.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Melnotro.Controls.Wpf;
using Melnotro.ProjectDialogs.Interfaces;
using Melnotro.ProjectDialogs.Interfaces.Dto;
using Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog.Helpers;
using Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog.Interfaces;
using Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog.MainPane.ManagedEntities;

namespace Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog.MainPane
{
    /// <summary>
    /// Lists every project of the connected server in one grid, loaded once; typing in the search
    /// box switches the category to the search pane instead.
    /// </summary>
    public class ManagedFlatBrowseViewModel : GridPaneBaseViewModel
    {
        private readonly IProjectsProvider projectsProvider;
        private readonly IActiveConnectionProvider activeConnectionProvider;
        private readonly ISelectedItemManagerViewModel selectedItemManager;
        private readonly IUISettingsManager uiSettingsManager;
        private readonly ProjectViewModelFactory projectViewModelFactory;
        private ProjectViewModel selectedProject;
        /// <summary>
        /// Set only after a load completes, so a cancelled or disconnected attempt leaves it false
        /// and the next initialization loads again.
        /// </summary>
        private bool isInitialized;

        public ManagedFlatBrowseViewModel(IProjectsProvider projectsProvider, IActiveConnectionProvider activeConnectionProvider, ISelectedItemManagerViewModel selectedItemManager,
            IUISettingsManager uiSettingsManager, ProjectViewModelFactory projectViewModelFactory)
        {
            this.projectsProvider = projectsProvider;
            this.activeConnectionProvider = activeConnectionProvider;
            this.selectedItemManager = selectedItemManager;
            this.uiSettingsManager = uiSettingsManager;
            this.projectViewModelFactory = projectViewModelFactory;
        }

        public ObservableCollectionEx<ProjectViewModel> Projects { get; } = new ObservableCollectionEx<ProjectViewModel>();

        public ProjectViewModel SelectedProject
        {
            get => selectedProject;
            set => SetAndRun(ref selectedProject, value, OnSelectedChanged);
        }

        /// <summary>
        /// Without a server connection nothing is loaded, and a later call tries again.
        /// </summary>
        protected override async Task DoInitializeAsync(CancellationToken cancellationToken)
        {
            // Runs before the early returns, so the selection is republished on every
            // initialization even when nothing is loaded.
            OnSelectedChanged();
            if (isInitialized || !activeConnectionProvider.IsConnected)
                return;

            // An empty filter without server search lists all the server's projects.
            var result = await projectsProvider.FindProjectsAsync(new FindProjectsArgs { Filter = string.Empty });
            // A cancelled load drops its result without touching Projects.
            if (cancellationToken.IsCancellationRequested)
                return;

            // The factory may update the repository list only while these view models are created;
            // the finally block turns this off even if creating one throws.
            projectViewModelFactory.SetCanUpdateRepositoryList(true);
            try
            {
                // The whole list is replaced in one step without raising an event per item.
                Projects.ReplaceAllSuppressChangeEvents(result.Projects.Select(project => projectViewModelFactory.Create(project)));
            }
            finally
            {
                projectViewModelFactory.SetCanUpdateRepositoryList(false);
            }
            isInitialized = true;
        }

        internal override void LoadUISettings()
        {
            uiSettingsManager.LoadColumnsState(Columns, UiSettingsConstants.Names.Dialog, UiSettingsConstants.Names.ManagedFlatBrowseGrid);
        }

        internal override void SaveUISettings()
        {
            uiSettingsManager.SaveColumnsState(Columns, UiSettingsConstants.Names.Dialog, UiSettingsConstants.Names.ManagedFlatBrowseGrid);
        }

        private void OnSelectedChanged()
        {
            // The cast gives the ?? operator a common type, since SelectedProject and this are
            // different classes.
            selectedItemManager.Entity = (NotifyPropertyChangedBase)SelectedProject ?? this;
        }
    }
}
