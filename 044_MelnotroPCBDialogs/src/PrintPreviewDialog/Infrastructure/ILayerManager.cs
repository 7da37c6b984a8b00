using Melnotro.PCB.Dialogs.PrintPreviewDialog.Models.PagesAndLayers;
using Melnotro.PCB.Dialogs.PrintPreviewDialog.ViewModels.PagesAndLayers;

namespace Melnotro.PCB.Dialogs.PrintPreviewDialog.Infrastructure
{
    /// <summary>
    /// The page that owns the layer view models: it places their changes in the repository and
    /// refreshes the preview.
    /// </summary>
    public interface ILayerManager
    {
        int PageIndex { get; }
        int GetLayerIndex(PageLayer model);
        void SendPreviewInvalidateMessage();
        void UpdateSameModels(PageLayer model);
        void AddLayerToPage(PageLayerViewModel viewModel);
        void RemoveLayerFromPage(PageLayerViewModel viewModel);
    }
}
