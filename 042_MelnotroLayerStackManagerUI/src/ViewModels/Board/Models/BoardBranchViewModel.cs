using System;
using System.Collections.ObjectModel;
using System.Linq;
using Melnotro.LayerStackManager.UI.ViewModels.Board.SectionModels;

namespace Melnotro.LayerStackManager.UI.ViewModels.Board.Models
{
  /// <summary>
  /// A board branch: its sections from left to right. A change to the sections raises
  /// BranchSectionChanged so the board render draws them again.
  /// </summary>
  public class BoardBranchViewModel
  {
    public BoardBranchViewModel()
    {
      BranchSections.CollectionChanged += (s, e) => BranchSectionChanged?.Invoke(this, EventArgs.Empty);
    }

    public event EventHandler BranchSectionChanged;

    public ObservableCollection<BranchSectionViewModel> BranchSections { get; } = new ObservableCollection<BranchSectionViewModel>();

    /// <summary>
    /// The rows of the summary column: as many as the section with the most layers has.
    /// </summary>
    public int LayerRowsCount => BranchSections.Count == 0 ? 0 : BranchSections.Max(x => x.Layers.Count);
  }
}
