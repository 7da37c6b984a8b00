/*
 * Represents one server folder as a dialog entity. The constructor copies the DTO's type,
 * description and author names and creates a FolderContentViewModel that gets this folder as its
 * owner. Children load only when InitializeAsync is awaited, which forwards to that content
 * object, so GetSubfolders returns nothing before then.
 */
using Melnotro.ProjectDialogs.Interfaces;
using Melnotro.ProjectDialogs.Interfaces.Dto;
using Melnotro.ProjectDialogs.Interfaces.Enums;
using Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog.Interfaces;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;

namespace Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog.MainPane.ManagedEntities
{
    [DebuggerDisplay("{Name}|{Guid}")]
    public class FolderViewModel : ManagedEntityViewModel, IFolderViewModel
    {
        public FolderViewModel(ServerFolder folderDto, FolderViewModel parentFolder, IProjectFoldersProvider foldersProvider, IProjectsProvider projectsProvider, ISelectedItemManagerViewModel selectedItemManager, ProjectViewModelFactory projectViewModelFactory)
            : base(folderDto)
        {
            ParentFolder = parentFolder;
            Type = folderDto.Type;
            Description = folderDto.Description;
            Author = folderDto.CreatedByName;
            LastModifiedBy = folderDto.LastModifiedByName;
            Content = new FolderContentViewModel(this, foldersProvider, projectsProvider, selectedItemManager, projectViewModelFactory);
        }

        public IFolderViewModel ParentFolder { get; }

        /// <summary>
        /// Walks up the parent chain comparing references and returns true if folder is any
        /// ancestor. The folder itself is never compared, so passing this folder returns false.
        /// </summary>
        public bool IsSubfolder(IFolderViewModel folder)
        {
            var parent = ParentFolder;
            do
            {
                if (parent == folder)
                {
                    return true;
                }
                parent = parent?.ParentFolder;
            } while (parent != null);
            return false;
        }

        public System.Collections.Generic.IEnumerable<IFolderViewModel> GetSubfolders() => Content.GetSubfolders();

        public async Task InitializeAsync(CancellationToken token)
        {
            await Content.InitializeAsync(token);
        }

        public FolderContentViewModel Content { get; }

        public FolderType Type { get; }

        public string Description { get; }

        public string Author { get; }

        public string LastModifiedBy { get; }
    }
}
