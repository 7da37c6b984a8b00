/*
 * Plotter kinds for the fabrication dialog: raster or vector.
 */
namespace Melnotro.PCB.Dialogs.FabricationDialog.Models
{
    public enum PlotterType
    {
        Raster,
        Vector
    }
}
