using Melnotro.LayerStackManager.UI.ViewModels.Board.Models;
using Melnotro.LayerStackManager.UI.ViewModels.Board.SectionModels;

namespace Melnotro.LayerStackManager.UI.Common
{
  /// <summary>
  /// What the insert-substack command gets: the selected layers, counted from the first, and where
  /// they go relative to the target section.
  /// </summary>
  public class InsertStackSettings
  {
    public LayerSectionViewModel RefLayer { get; set; }

    public int LayersCount { get; set; }

    public LayerStackInsertDirection Direction { get; set; }

    public BranchSectionViewModel RefSection { get; set; }
  }
}
