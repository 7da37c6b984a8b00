/*
 * Output format choices, which the host stores as integer values.
 */
namespace Melnotro.PCB.Dialogs.FabricationDialog.Models
{
    public enum OutputFormat
    {
        SingleOutputForEachLayer,
        Different
    }
}
