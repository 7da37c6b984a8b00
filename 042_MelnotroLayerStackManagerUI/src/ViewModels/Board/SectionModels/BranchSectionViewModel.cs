using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.LayerStackManager.Services;
using Melnotro.LayerStackManager.UI.ViewModels.Board.Models;

namespace Melnotro.LayerStackManager.UI.ViewModels.Board.SectionModels
{
  /// <summary>
  /// A branch section of the board: its substacks and its layers from top to bottom.
  /// </summary>
  public class BranchSectionViewModel : IBranchSectionData
  {
    public BranchSectionViewModel(Guid id)
    {
      Id = id;
    }

    public Guid Id { get; }

    public string StackNames { get; set; }

    public IList<BranchSectionStackViewModel> Stacks { get; } = new List<BranchSectionStackViewModel>();

    public IList<LayerSectionViewModel> Layers { get; } = new List<LayerSectionViewModel>();

    public bool HasIntrusion { get; set; }

    /// <summary>
    /// The stack errors found for this section; null when there are none.
    /// </summary>
    public string StackErrors { get; set; }

    public bool HasStackErrors => StackErrors != null;

    public bool HasMaterialsMismatchedLayers => Layers.Any(x => x.MaterialMismatchReason != null);

    /// <summary>
    /// Null for a row below this section's last layer.
    /// </summary>
    public LayerSectionViewModel GetLayerByIndex(int index)
    {
      return index >= 0 && index < Layers.Count ? Layers[index] : null;
    }
  }
}
