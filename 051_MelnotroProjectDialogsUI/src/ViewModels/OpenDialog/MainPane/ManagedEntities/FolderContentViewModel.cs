/*
 * Builds the list shown for one folder in the open dialog. On the first successful initialization
 * it walks this folder's whole subfolder tree through the folders provider and fetches the
 * projects of that tree in one call. It then decides which subfolders and projects appear at this
 * level. Projects lying directly in a shared subfolder are lifted into this list, and subfolders
 * left without any project below them are dropped. Each child FolderViewModel owns its own content
 * object, which loads only when that child is initialized.
 */
using Melnotro.Controls.Wpf;
using Melnotro.ProjectDialogs.Interfaces;
using Melnotro.ProjectDialogs.Interfaces.Dto;
using Melnotro.ProjectDialogs.Interfaces.Enums;
using Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog.MainPane.ManagedEntities
{
    public class FolderContentViewModel : NotifyPropertyChangedBase
    {
        public ObservableCollectionEx<ManagedEntityViewModel> Items { get; } = new ObservableCollectionEx<ManagedEntityViewModel>();

        private readonly FolderViewModel folder;
        private readonly IProjectsProvider projectsProvider;
        private readonly IProjectFoldersProvider foldersProvider;
        private readonly ISelectedItemManagerViewModel selectedItemManager;
        private readonly ProjectViewModelFactory projectViewModelFactory;
        private ManagedEntityViewModel selectedItem;

        public FolderContentViewModel(FolderViewModel folder, IProjectFoldersProvider foldersProvider, IProjectsProvider projectsProvider, ISelectedItemManagerViewModel selectedItemManager, ProjectViewModelFactory projectViewModelFactory)
        {
            this.folder = folder;
            this.foldersProvider = foldersProvider;
            this.projectsProvider = projectsProvider;
            this.selectedItemManager = selectedItemManager;
            this.projectViewModelFactory = projectViewModelFactory;
        }

        public ManagedEntityViewModel SelectedItem
        {
            get => selectedItem;
            // SetAndRun calls OnSelectedChanged, so the shared selected-item manager follows the
            // view's selection.
            set => SetAndRun(ref selectedItem, value, OnSelectedChanged);
        }

        public IEnumerable<IFolderViewModel> GetSubfolders() =>
            Items.Where(item => item is FolderViewModel).Cast<FolderViewModel>();

        public IEnumerable<ProjectViewModel> GetProjects() =>
            Items.Where(item => item is ProjectViewModel).Cast<ProjectViewModel>();

        /// <summary>
        /// Set only at the end of a run that was not cancelled, so a cancelled run leaves it false
        /// and the next call loads again.
        /// </summary>
        private bool IsInitialized { get; set; }

        internal async Task InitializeAsync(CancellationToken cancellationToken)
        {
            if (IsInitialized)
            {
                return;
            }
            // The token is never passed to the providers. It is only checked between steps, and
            // each check returns early without throwing.
            var subfolders = await foldersProvider.GetSubfoldersAsync(folder.Guid);
            if (cancellationToken.IsCancellationRequested)
            {
                return;
            }
            // The flat list starts with this folder's own GUID, so the one provider call returns
            // both the projects here and the projects anywhere below. Example: subfolders A (with
            // child C) and B give [this, A, C, B], with the dictionary mapping A to [A, C] and B
            // to [B].
            var subfoldersGuids = new List<string> { folder.Guid };
            var subfoldersGuidsDictionary = new Dictionary<string, List<string>>();
            var subfoldersWithProjectsDictionary = new Dictionary<string, bool>();
            foreach (var subfolder in subfolders)
            {
                subfoldersWithProjectsDictionary.Add(subfolder.GUID, false);
                var guidList = await GetFolderTreeGuids(subfolder.GUID);
                subfoldersGuidsDictionary.Add(subfolder.GUID, guidList);
                subfoldersGuids.AddRange(guidList);
            }
            if (cancellationToken.IsCancellationRequested)
            {
                return;
            }
            var projectsInSubfolders = await projectsProvider.GetProjectsInFoldersAsync(subfoldersGuids);
            if (cancellationToken.IsCancellationRequested)
            {
                return;
            }
            var projects = new List<Project>();
            var subfoldersGuidsToRemoveList = new List<string>();
            foreach (var projectInSubfolder in projectsInSubfolders)
            {
                // A project directly in this folder is shown here, except one whose GUID equals
                // its folder GUID.
                if (projectInSubfolder.FolderGuid == folder.Guid
                    && projectInSubfolder.GUID != projectInSubfolder.FolderGuid)
                {
                    projects.Add(projectInSubfolder);
                }
                else
                {
                    // Matches only direct subfolders, so a project in a deeper folder gets null
                    // and falls through to the marking branch.
                    var subfolder = subfolders.FirstOrDefault(subfolderVm => subfolderVm.GUID == projectInSubfolder.FolderGuid);
                    if (subfolder?.Type == FolderType.Shared)
                    {
                        projects.Add(projectInSubfolder);
                        // The subfolder is queued for removal when no other fetched project lies
                        // anywhere in its tree. The dictionary lookup cannot miss, because
                        // FolderGuid matched a direct subfolder.
                        if (!projectsInSubfolders.Any(prj => prj != projectInSubfolder
                                                             && subfoldersGuidsDictionary[projectInSubfolder.FolderGuid].Contains(prj.FolderGuid)))
                        {
                            subfoldersGuidsToRemoveList.Add(projectInSubfolder.FolderGuid);
                        }
                    }
                    else
                    {
                        // Marks every direct subfolder whose tree contains the project's folder,
                        // keeping that subfolder as the route to the project.
                        foreach (var subfolderSubfoldersPair in subfoldersGuidsDictionary)
                        {
                            if (subfolderSubfoldersPair.Value.Contains(projectInSubfolder.FolderGuid))
                            {
                                subfoldersWithProjectsDictionary[subfolderSubfoldersPair.Key] = true;
                            }
                        }
                    }
                }
            }
            if (cancellationToken.IsCancellationRequested)
            {
                return;
            }
            // A subfolder survives only if some project reached the marking branch for it and it
            // is not queued. A shared subfolder whose projects all sit directly in it is therefore
            // dropped, since those projects were already lifted into this list.
            subfolders.RemoveAll(subfolder =>
                !subfoldersWithProjectsDictionary[subfolder.GUID]
                || subfoldersGuidsToRemoveList.Contains(subfolder.GUID));
            if (cancellationToken.IsCancellationRequested)
            {
                return;
            }
            // The flag stays set while view models are created. The Select queries below are lazy
            // and run only inside AddRangeSuppressChangeEvents, still within the try, and finally
            // clears the flag even if creation throws.
            projectViewModelFactory.SetCanUpdateRepositoryList(true);
            try
            {
                var folders = subfolders.Select(fld => new FolderViewModel(fld, folder, foldersProvider, projectsProvider, selectedItemManager, projectViewModelFactory));
                var filteredProjects = projects.Select(prj => projectViewModelFactory.Create(prj));
                // Only the root folder, which has no parent, also lists the projects from
                // non-shared folders.
                var nonSharedProjects = folder.ParentFolder == null
                    ? (await projectsProvider.GetProjectsFromNonSharedFoldersAsync()).Select(prj => projectViewModelFactory.Create(prj))
                    : Enumerable.Empty<ProjectViewModel>();
                Items.AddRangeSuppressChangeEvents(folders.Cast<ManagedEntityViewModel>().Concat(filteredProjects).Concat(nonSharedProjects));            
            }
            finally
            {
                projectViewModelFactory.SetCanUpdateRepositoryList(false);
            }
            IsInitialized = true;
        }

        private async Task<List<string>> GetFolderTreeGuids(string folderGuid)
        {
            // Works depth-first and pre-order, with one provider call per folder. For A with child
            // B whose child is C, the result is [A, B, C].
            var result = new List<string>{folderGuid};
            foreach (var f in await foldersProvider.GetSubfoldersAsync(folderGuid))
            {
                var g = await GetFolderTreeGuids(f.GUID);
                result.AddRange(g);
            }
            return result;
        }

        private void OnSelectedChanged()
        {
            selectedItemManager.Entity = SelectedEntity;
        }

        /// <summary>
        /// With nothing selected, this content object itself is reported to the manager instead of
        /// null.
        /// </summary>
        internal NotifyPropertyChangedBase SelectedEntity => SelectedItem ?? (NotifyPropertyChangedBase)this;
    }
}
