using System;

namespace Melnotro.LayerStackManager.UI.ViewModels.Board.Models
{
  /// <summary>
  /// A layer as drawn in one branch section of the board view.
  /// </summary>
  public class LayerSectionViewModel
  {
    public LayerId? LayerId { get; set; }

    public Guid StackSectionId { get; set; }

    public string ShortDisplayName { get; set; }

    public bool IsElectric { get; set; }

    public bool IsAirGap { get; set; }

    /// <summary>
    /// Null while the layer's material matches the other sections.
    /// </summary>
    public string MaterialMismatchReason { get; set; }

    public bool IsMaterialMismatchCritical { get; set; }
  }
}
