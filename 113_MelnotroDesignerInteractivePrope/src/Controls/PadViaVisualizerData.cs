using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Controls;

/// <summary>
/// What the pad and via preview draws: the pad or via of the board, or null for an empty preview.
/// </summary>
public class PadViaVisualizerData
{
    public IPCB_Primitive SourcePrimitive { get; set; }
}
