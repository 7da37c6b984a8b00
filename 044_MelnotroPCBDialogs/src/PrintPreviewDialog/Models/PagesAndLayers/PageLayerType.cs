/*
 * Page layer entry kind; the repository marks layer class entries as LayerSet.
 */
namespace Melnotro.PCB.Dialogs.PrintPreviewDialog.Models.PagesAndLayers
{
    public enum PageLayerType
    {
        Layer,
        LayerSet,
        IteratedLayer
    }
}
