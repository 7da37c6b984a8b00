/*
 * Reports a differential pair that has no positive net, naming the pair and the full name of its
 * negative net. All other behaviour comes from DifferentialPairViolationBase.
 */
using RT_Workspace;
using Melnotro.Sch.Compilation.Model;

namespace Melnotro.Sch.Validation.Violations.Nets
{
    public class MissingPositiveNet : DifferentialPairViolationBase
    {
        public MissingPositiveNet(TErrorKind errorKind, DifferentialPairInfo differentialPair) : base(errorKind, differentialPair)
        {
        }

        public override string Description()
        {
            var negativeNetName = DifferentialPair.NegativeSignal.Info.FullNameInfo.FullName;
            return $"Missing Positive Net for differential pair [{DifferentialPair.Name}], negative net [{negativeNetName}]";
        }
    }
}
