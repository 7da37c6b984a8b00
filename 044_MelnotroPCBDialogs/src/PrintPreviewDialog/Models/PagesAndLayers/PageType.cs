/*
 * Page kind enumeration for the print preview pages and layers.
 */
namespace Melnotro.PCB.Dialogs.PrintPreviewDialog.Models.PagesAndLayers
{
    public enum PageType
    {
    }
}
