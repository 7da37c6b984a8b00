/*
 * For each differential pair, counts its ignored signals by polarity type. It adds a violation
 * named after the pair plus "_P" or "_N" when any ignored signal has that polarity. The reported
 * count adds one to the ignored count, so one ignored positive signal gives a count of 2.
 */
using System.Linq;
using Melnotro.Edp.Interfaces.WorkspaceManager;
using Melnotro.Sch.Compilation.Model;
using Melnotro.Sch.Core.Extensions;
using Melnotro.Sch.Validation.CheckEngine;
using Melnotro.Sch.Validation.Violations.Nets;
using RT_Workspace;

namespace Melnotro.Sch.Validation.Checks.Nets;

public class SameNetInMultiplePairsCheck : ProjectViolationCheck
{
    public SameNetInMultiplePairsCheck() : base(TErrorKind.eSameNetInMultiplePairs)
    {
    }

    public override void Visit(DifferentialPairInfo differentialPair)
    {
        var ignoredSignals = differentialPair.GetIgnoredSignals();

        var positiveIgnored = ignoredSignals.Count(signal => signal.Type == TDiffPairNetType.eDiffPairNetPositive);
        if (positiveIgnored > 0)
            AddViolation(new SameNetInMultiplePairs(TErrorKind.eSameNetInMultiplePairs, differentialPair, differentialPair.Name + "_P", positiveIgnored + 1), SuppressionProvider.GetNoErcsCollectiveInfo(differentialPair));

        var negativeIgnored = ignoredSignals.Count(signal => signal.Type == TDiffPairNetType.eDiffPairNetNegative);
        if (negativeIgnored > 0)
            AddViolation(new SameNetInMultiplePairs(TErrorKind.eSameNetInMultiplePairs, differentialPair, differentialPair.Name + "_N", negativeIgnored + 1), SuppressionProvider.GetNoErcsCollectiveInfo(differentialPair));

        // Default-type signals also count the pair's own positive and negative signals when those
        // are default. A missing signal adds 0. A violation needs more than one, for example one
        // ignored default signal plus a default positive signal gives 2.
        var defaultIgnored = ignoredSignals.Count(signal => signal.Type == TDiffPairNetType.eDiffPairNetDefault);
        defaultIgnored += (differentialPair.PositiveSignal?.Type == TDiffPairNetType.eDiffPairNetDefault ? 1 : 0);
        defaultIgnored += (differentialPair.NegativeSignal?.Type == TDiffPairNetType.eDiffPairNetDefault ? 1 : 0);
        if (defaultIgnored > 1)
            AddViolation(new SameNetInMultiplePairs(TErrorKind.eSameNetInMultiplePairs, differentialPair, differentialPair.Name, defaultIgnored), SuppressionProvider.GetNoErcsCollectiveInfo(differentialPair));
    }
}
