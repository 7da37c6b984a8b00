using Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog.Interfaces;

namespace Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog.SearchBox
{
    /// <summary>
    /// A search box shown with the path of the folder tree it browses.
    /// </summary>
    public class SearchBoxWithBreadcrumbsViewModel : SearchBoxViewModel
    {
        public SearchBoxWithBreadcrumbsViewModel(IFolderTreeViewModel folderTree)
        {
            FolderTree = folderTree;
        }

        public IFolderTreeViewModel FolderTree { get; }

        public bool HideBreadcrumbWhenAtRoot { get; set; }
    }
}
