using Melnotro.PCB.Dialogs.PrintPreviewDialog.ViewModels.PagesAndLayers;

namespace Melnotro.PCB.Dialogs.PrintPreviewDialog.Infrastructure
{
    /// <summary>
    /// Gives a page's position among the pages, or -1 for a page that is not among them.
    /// </summary>
    public interface IPageIndexInfo
    {
        int GetIndex(PageViewModel page);
    }
}
