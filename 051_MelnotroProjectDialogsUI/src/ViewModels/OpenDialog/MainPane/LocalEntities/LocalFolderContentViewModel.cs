/*
 * Holds the listing of one folder: subfolders first, then projects, each group sorted by name and
 * filled on the first InitializeAsync call. Subfolders are built through the shared factory with
 * this folder as parent, and each gets its own content object, so the tree loads one level at a
 * time as folders are opened. Changes of selection are pushed to the shared selected-item manager.
 */
namespace Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog.MainPane.LocalEntities {
    using System.Linq;
    using System.Threading.Tasks;
    using Controls.Wpf;
    using Dto = ProjectDialogs.Interfaces.Dto;
    using Interfaces = ProjectDialogs.Interfaces;
    using OpenDialogInterfaces = ViewModels.OpenDialog.Interfaces;

    public class LocalFolderContentViewModel : NotifyPropertyChangedBase {
        readonly LocalFolderViewModel folder;
        readonly LocalFolderViewModelFactory folderFactory;
        readonly Interfaces.ILocalProjectsProvider projectsProvider;
        readonly Interfaces.ILocalFoldersProvider foldersProvider;
        private readonly OpenDialogInterfaces.ISelectedItemManagerViewModel selectedItemManager;
        private readonly Interfaces.IIconProvider iconProvider;
        LocalEntityViewModel selectedItem;

        /// <summary>
        /// Empty until InitializeAsync replaces its whole contents.
        /// </summary>
        public ObservableCollectionEx<LocalEntityViewModel> Items { get; } = new ObservableCollectionEx<LocalEntityViewModel>();

        public LocalFolderContentViewModel(LocalFolderViewModel folder, LocalFolderViewModelFactory folderFactory,
                                           Interfaces.ILocalFoldersProvider foldersProvider, Interfaces.ILocalProjectsProvider projectsProvider,
                                           OpenDialogInterfaces.ISelectedItemManagerViewModel selectedItemManager,
                                           Interfaces.IIconProvider iconProvider) {
            this.folder = folder;
            this.projectsProvider = projectsProvider;
            this.foldersProvider = foldersProvider;
            this.selectedItemManager = selectedItemManager;
            this.iconProvider = iconProvider;
            this.folderFactory = folderFactory;
        }

        public LocalEntityViewModel SelectedItem {
            get {
                return selectedItem;
            }
            set {
                // The callback given to SetAndRun pushes the new selection to the manager. When
                // the selection is null, it pushes this content object instead.
                SetAndRun(ref selectedItem, value, OnSelectedChanged);
            }
        }

        public System.Collections.Generic.IEnumerable<OpenDialogInterfaces.IFolderViewModel> GetSubfolders() {
            // Filters by runtime type and is evaluated lazily, so it reflects Items at enumeration
            // time and is empty before initialization.
            return Items.Where(item => item is LocalFolderViewModel).Cast<LocalFolderViewModel>();
        }

        public System.Collections.Generic.IEnumerable<LocalProjectViewModel> GetProjects() {
            return Items.Where(item => item is LocalProjectViewModel).Cast<LocalProjectViewModel>();
        }

        bool IsInitialized {
            get; set;
        }

        internal async Task InitializeAsync() {
            // Later calls return at once, but the flag is set only after both listings and the
            // replacement succeed. If either provider throws, a later call loads again.
            if (IsInitialized) {
                return;
            }

            // Subfolders are read synchronously, while projects are awaited. The folder's Path
            // keys both lookups.
            var folderDtos = foldersProvider.GetSubfolders(folder.Path);
            var projectDtos = await projectsProvider.GetProjectsInFolderAsync(folder.Path);

            // Sorting is done inside each group before concatenation. For example, folders B and A
            // with projects Z and C list as A, B, C, Z. Folder view models are created when the
            // combined sequence is enumerated by the replace call.
            var folderViewModels = folderDtos.Select(fld => folderFactory.Create(fld, folder)).OrderBy(fld => fld.Name);
            var projectViewModels =
                projectDtos.Select(prj => new LocalProjectViewModel(prj, iconProvider)).OrderBy(prj => prj.Name);

            Items.ReplaceAllSuppressChangeEvents(folderViewModels.Cast<LocalEntityViewModel>().Concat(projectViewModels));


            IsInitialized = true;
        }

        /// <summary>
        /// With nothing selected, the manager sees the open folder's content object as the selected
        /// entity.
        /// </summary>
        internal NotifyPropertyChangedBase SelectedEntity => SelectedItem ?? (NotifyPropertyChangedBase)this;

        void OnSelectedChanged() {
            selectedItemManager.Entity = SelectedEntity;
        }
    }
}
