/*
 * Drives the This PC pane. CurrentFolder holds a LocalFolderViewModel built by the factory, and
 * every navigation replaces it and then runs InitializeAsync; its DoInitializeAsync loads that
 * folder's content and publishes its selected entity to the shared selection manager. Navigation
 * can come from a path, a folder view model or the parent link, and the breadcrumb search box is
 * given this pane as its folder tree. Column states are loaded and saved under the local browse
 * grid name.
 */
using System.Threading;
using System.Threading.Tasks;
using Melnotro.ProjectDialogs.Interfaces;
using Melnotro.ProjectDialogs.UI.ViewModels.Common;
using Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog.Helpers;
using Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog.Interfaces;
using Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog.MainPane.LocalEntities;
using Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog.SearchBox;

namespace Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog.MainPane
{
    /// <summary>
    /// The This PC pane: the folders and projects of one local folder, starting at This PC, with
    /// the path of the folder shown above them.
    /// </summary>
    public class LocalProjectsViewModel : GridPaneBaseViewModel, IFolderTreeViewModel
    {
        private readonly LocalFolderViewModelFactory folderFactory;
        private readonly ISelectedItemManagerViewModel selectedItemManager;
        private readonly IUISettingsManager uiSettingsManager;
        private LocalFolderViewModel currentFolder;

        public LocalProjectsViewModel(LocalFolderViewModelFactory folderFactory, ISelectedItemManagerViewModel selectedItemManager, IUISettingsManager uiSettingsManager)
        {
            this.folderFactory = folderFactory;
            this.selectedItemManager = selectedItemManager;
            this.uiSettingsManager = uiSettingsManager;
            // Starting at the empty path means CurrentFolder is never null, which
            // DoInitializeAsync relies on.
            currentFolder = folderFactory.CreateRecursivelyFromPath(string.Empty);
            TopBox = new DelayedSearchBoxWithBreadcrumbsViewModel(this);
            // The two default columns are added without raising change events.
            Columns.AddRangeSuppressChangeEvents(
                new ColumnViewModel("Name") { Width = 500 },
                new ColumnViewModel("LastModified", captionForMenu: "Last Modified") { Width = 150 });
        }

        public LocalFolderViewModel CurrentFolder
        {
            get => currentFolder;
            // ParentFolderName depends on CurrentFolder, so its change is announced by hand after
            // each set.
            private set
            {
                Set(ref currentFolder, value);
                OnPropertyChanged(nameof(ParentFolderName));
            }
        }

        public string ParentFolderName => CurrentFolder?.ParentFolder?.Name;

        /// <summary>
        /// Opens the folder at the path, with its parents up to This PC; an empty path opens This PC.
        /// </summary>
        public Task NavigateToPathAsync(string path)
        {
            CurrentFolder = folderFactory.CreateRecursivelyFromPath(path);
            return InitializeAsync();
        }

        public Task NavigateToFolderAsync(IFolderViewModel folder)
        {
            // Only LocalFolderViewModel instances are accepted; any other folder type throws
            // InvalidCastException here.
            CurrentFolder = (LocalFolderViewModel)folder;
            return InitializeAsync();
        }

        /// <summary>
        /// At This PC, which has no parent, nothing happens.
        /// </summary>
        public Task NavigateToParentFolder()
        {
            // The completed task from Task.FromResult serves as a no-op result.
            return CurrentFolder?.ParentFolder == null ? Task.FromResult(true) : NavigateToFolderAsync(CurrentFolder.ParentFolder);
        }

        protected override async Task DoInitializeAsync(CancellationToken cancellationToken)
        {
            await CurrentFolder.InitializeAsync(cancellationToken);
            // The selection is published only after the folder's content has loaded, so it points
            // at the new folder's entity.
            selectedItemManager.Entity = CurrentFolder.Content.SelectedEntity;
        }

        internal override void LoadUISettings()
        {
            uiSettingsManager.LoadColumnsState(Columns, UiSettingsConstants.Names.Dialog, UiSettingsConstants.Names.LocalBrowseGrid);
        }

        internal override void SaveUISettings()
        {
            uiSettingsManager.SaveColumnsState(Columns, UiSettingsConstants.Names.Dialog, UiSettingsConstants.Names.LocalBrowseGrid);
        }
    }
}
