/*
 * Reports differential pairs that lack one of their two nets. A pair with a positive signal but no
 * negative one gets a missing-negative violation. A pair with no positive signal gets a
 * missing-positive violation only when its negative signal is typed DiffPairNegative.
 */
using Melnotro.Edp.Interfaces.WorkspaceManager;
using Melnotro.Sch.Compilation.Model;
using Melnotro.Sch.Validation.CheckEngine;
using Melnotro.Sch.Validation.Violations.Nets;
using RT_Workspace;

namespace Melnotro.Sch.Validation.Checks.Nets
{
  public class MissingNetCheck : ProjectViolationCheck
  {
    public MissingNetCheck() : base(new[] { TErrorKind.MissingDiffPairPositiveNet, TErrorKind.MissingDifferentialNegativeNet })
    {
    }

    public override void Visit(DifferentialPairInfo differentialPair)
    {
      // A pair holding both signals produces no violation.
      if (differentialPair.PositiveSignal != null)
      {
        if (differentialPair.NegativeSignal == null)
        {
          if (differentialPair.PositiveSignal.Type == TDiffPairNetType.DiffPairPositive)
          {
            this.AddViolation(new MissingNegativeNet(TErrorKind.MissingDifferentialNegativeNet, differentialPair),
              SuppressionProvider.GetNoErcsCollectiveInfo(differentialPair));
          }
          else
          {
            this.AddViolation(new MissingNegativeNet(TErrorKind.MissingDifferentialNegativeNet, differentialPair),
              SuppressionProvider.GetNoErcsCollectiveInfo(differentialPair));
          }
        }
      }
      else if (differentialPair.NegativeSignal.Type == TDiffPairNetType.DiffPairNegative)
      {
        // Reached only when PositiveSignal is null, and it reads NegativeSignal's Type directly.
        this.AddViolation(new MissingPositiveNet(TErrorKind.MissingDiffPairPositiveNet, differentialPair),
          SuppressionProvider.GetNoErcsCollectiveInfo(differentialPair));
      }
    }
  }
}
