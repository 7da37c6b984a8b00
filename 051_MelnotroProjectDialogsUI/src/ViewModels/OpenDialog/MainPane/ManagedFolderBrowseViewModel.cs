/*
 * Browses the server folder tree. The first initialization with a connection loads the tree from
 * IFoldersProvider and wraps its root in a FolderViewModel. After that, each navigation sets
 * CurrentFolder and initializes again, which loads that folder's content and publishes its
 * selected entity. Folder view models get the providers, selection manager and project factory
 * they need to list projects. Column states are loaded and saved under the managed browse grid
 * name.
 */
using System.Threading;
using System.Threading.Tasks;
using Melnotro.ProjectDialogs.Interfaces;
using Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog.Helpers;
using Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog.Interfaces;
using Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog.MainPane.ManagedEntities;

namespace Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog.MainPane
{
    /// <summary>
    /// Browses the server's project folders one folder at a time, starting at the root of the
    /// folder tree.
    /// </summary>
    public class ManagedFolderBrowseViewModel : GridPaneBaseViewModel, IFolderTreeViewModel
    {
        private readonly IFoldersProvider foldersProvider;
        private readonly IProjectFoldersProvider projectFoldersProvider;
        private readonly IProjectsProvider projectsProvider;
        private readonly IActiveConnectionProvider activeConnectionProvider;
        private readonly ISelectedItemManagerViewModel selectedItemManager;
        private readonly IUISettingsManager uiSettingsManager;
        private readonly ProjectViewModelFactory projectViewModelFactory;
        private FolderViewModel currentFolder;

        public ManagedFolderBrowseViewModel(IFoldersProvider foldersProvider, IProjectFoldersProvider projectFoldersProvider, IProjectsProvider projectsProvider,
            IActiveConnectionProvider activeConnectionProvider, ISelectedItemManagerViewModel selectedItemManager, IUISettingsManager uiSettingsManager,
            ProjectViewModelFactory projectViewModelFactory)
        {
            this.foldersProvider = foldersProvider;
            this.projectFoldersProvider = projectFoldersProvider;
            this.projectsProvider = projectsProvider;
            this.activeConnectionProvider = activeConnectionProvider;
            this.selectedItemManager = selectedItemManager;
            this.uiSettingsManager = uiSettingsManager;
            this.projectViewModelFactory = projectViewModelFactory;
        }

        public FolderViewModel CurrentFolder
        {
            get => currentFolder;
            private set
            {
                // ParentFolderName is computed from CurrentFolder, so its change is raised by
                // hand.
                Set(ref currentFolder, value);
                OnPropertyChanged(nameof(ParentFolderName));
            }
        }

        public string ParentFolderName => CurrentFolder?.ParentFolder?.Name;

        public Task NavigateToFolderAsync(IFolderViewModel folder)
        {
            // Only FolderViewModel instances are accepted; another folder type throws
            // InvalidCastException.
            CurrentFolder = (FolderViewModel)folder;
            return InitializeAsync();
        }

        /// <summary>
        /// At the root, which has no parent, nothing happens.
        /// </summary>
        public Task NavigateToParentFolder()
        {
            // Task.FromResult gives an already completed task when there is no parent.
            return CurrentFolder?.ParentFolder == null ? Task.FromResult(true) : NavigateToFolderAsync(CurrentFolder.ParentFolder);
        }

        /// <summary>
        /// Without a server connection nothing is loaded, and a later call tries again.
        /// </summary>
        protected override async Task DoInitializeAsync(CancellationToken cancellationToken)
        {
            // The tree is fetched only while no folder is set; once the root exists, later
            // initializations reuse CurrentFolder and skip the connection check.
            if (CurrentFolder == null)
            {
                if (!activeConnectionProvider.IsConnected)
                    return;
                var root = await foldersProvider.GetFoldersTreeAsync();
                // On cancellation CurrentFolder stays null, so the next initialization fetches the
                // tree again.
                if (cancellationToken.IsCancellationRequested)
                    return;
                // The root gets a null parent, which is what stops NavigateToParentFolder at the
                // top.
                CurrentFolder = new FolderViewModel(root, null, projectFoldersProvider, projectsProvider, selectedItemManager, projectViewModelFactory);
            }

            // Runs for the root and for every folder navigated to.
            await CurrentFolder.InitializeAsync(cancellationToken);
            // Published after the content has loaded, so the selection manager sees the entity of
            // the folder just shown.
            selectedItemManager.Entity = CurrentFolder.Content.SelectedEntity;
        }

        internal override void LoadUISettings()
        {
            uiSettingsManager.LoadColumnsState(Columns, UiSettingsConstants.Names.Dialog, UiSettingsConstants.Names.ManagedBrowseGrid);
        }

        internal override void SaveUISettings()
        {
            uiSettingsManager.SaveColumnsState(Columns, UiSettingsConstants.Names.Dialog, UiSettingsConstants.Names.ManagedBrowseGrid);
        }
    }
}
