using Melnotro.Common.Dialogs.PrintPreviewDialog.Models;

namespace Melnotro.PCB.Dialogs.PrintPreviewDialog.ViewModels.PagesAndLayers
{
    /// <summary>
    /// A layer row whose colour selector follows the page's colour set.
    /// </summary>
    public interface ILayerColorSource
    {
        PageColorSet Palette { get; }
    }
}
