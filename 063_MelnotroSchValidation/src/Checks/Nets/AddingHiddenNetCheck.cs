/*
 * Adds a HiddenNetName violation for every hidden signal reached in the project-level signal pass.
 * The suppression info comes from that same signal, so a no-ERC marker on the net can silence the
 * report.
 */
using Melnotro.Sch.SignalCreator.Model;
using Melnotro.Sch.Validation.CheckEngine;
using Melnotro.Sch.Validation.Violations.Nets;
using RT_Workspace;

namespace Melnotro.Sch.Validation.Checks.Nets
{
  public class AddingHiddenNetCheck : ProjectViolationCheck
  {
    public AddingHiddenNetCheck() : base(new[] { TErrorKind.HiddenNetName })
    {
    }

    public override void VisitSignal(SignalInfo signal)
    {
      if (signal.IsHidden)
      {
        AddViolation(new AddingHiddenNet(TErrorKind.HiddenNetName, signal), SuppressionProvider.GetNoErcsCollectiveInfo(signal));
      }
    }
  }
}
