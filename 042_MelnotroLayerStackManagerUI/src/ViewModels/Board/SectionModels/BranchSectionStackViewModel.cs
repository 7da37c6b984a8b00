/*
 * A substack known by its id under its parent section.
 */
using System;

namespace Melnotro.LayerStackManager.UI.ViewModels.Board.SectionModels
{
  /// <summary>
  /// A substack of a branch section.
  /// </summary>
  public class BranchSectionStackViewModel
  {
    public BranchSectionStackViewModel(BranchSectionViewModel parentSection, Guid id)
    {
      ParentSection = parentSection;
      Id = id;
    }

    public Guid Id { get; }

    public BranchSectionViewModel ParentSection { get; }

    /// <summary>
    /// Built fresh on each read from the parent's Id and this Id.
    /// </summary>
    public BranchSectionStackId BranchSectionStackId => new BranchSectionStackId(ParentSection.Id, Id);
  }
}
