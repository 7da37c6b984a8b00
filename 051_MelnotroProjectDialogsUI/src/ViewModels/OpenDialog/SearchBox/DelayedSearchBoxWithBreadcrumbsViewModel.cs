/*
 * Passes its folder tree to SearchBoxWithBreadcrumbsViewModel and adds no behaviour of its own.
 */
using Melnotro.ProjectDialogs.Interfaces;
using Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog.Interfaces;

namespace Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog.SearchBox
{
    public class DelayedSearchBoxWithBreadcrumbsViewModel : SearchBoxWithBreadcrumbsViewModel
    {
        public DelayedSearchBoxWithBreadcrumbsViewModel(IFolderTreeViewModel folderTree) : base(folderTree)
        {
        }
    }
}
