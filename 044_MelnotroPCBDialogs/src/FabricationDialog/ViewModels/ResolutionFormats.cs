using System.ComponentModel;

namespace Melnotro.PCB.Dialogs.FabricationDialog.ViewModels
{
    /// <summary>
    /// The Gerber coordinate formats (integer and decimal digits); the dialog lists those whose
    /// description names the current unit, in this order.
    /// </summary>
    public enum ResolutionFormats
    {
        [Description("2:3 (mil)")]
        Format23,
        [Description("2:4 (mil)")]
        Format24,
        [Description("2:5 (mil)")]
        Format25,
        [Description("4:2 (mm)")]
        Format42,
        [Description("4:3 (mm)")]
        Format43,
        [Description("4:4 (mm)")]
        Format44
    }
}
