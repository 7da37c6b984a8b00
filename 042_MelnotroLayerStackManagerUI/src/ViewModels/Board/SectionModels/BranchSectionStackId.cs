/*
 * Names a substack by its section id and its own id; a struct's default equality compares both.
 */
using System;

namespace Melnotro.LayerStackManager.UI.ViewModels.Board.SectionModels
{
  public struct BranchSectionStackId
  {
    public BranchSectionStackId(Guid branchSectionId, Guid stackId)
    {
      BranchSectionId = branchSectionId;
      StackId = stackId;
    }

    public Guid BranchSectionId { get; }

    public Guid StackId { get; }
  }
}
