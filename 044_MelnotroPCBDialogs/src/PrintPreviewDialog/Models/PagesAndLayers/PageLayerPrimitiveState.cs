/*
 * Primitive print state, exchanged with the host as its integer value.
 */
namespace Melnotro.PCB.Dialogs.PrintPreviewDialog.Models.PagesAndLayers
{
    public enum PageLayerPrimitiveState
    {
        Undefined,
        Hide,
        Draft,
        Full
    }
}
