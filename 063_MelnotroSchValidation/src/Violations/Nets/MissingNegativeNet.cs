/*
 * Reports a differential pair that has no negative net, naming the pair and the full name of its
 * positive net. All other behaviour comes from DifferentialPairViolationBase.
 */
using RT_Workspace;
using Melnotro.Sch.Compilation.Model;

namespace Melnotro.Sch.Validation.Violations.Nets
{
    public class MissingNegativeNet : DifferentialPairViolationBase
    {
        public MissingNegativeNet(TErrorKind errorKind, DifferentialPairInfo differentialPair) : base(errorKind, differentialPair)
        {
        }

        public override string Description()
        {
            var positiveNetName = DifferentialPair.PositiveSignal.Info.FullNameInfo.FullName;
            return $"Missing Negative Net for differential pair [{DifferentialPair.Name}], positive net [{positiveNetName}]";
        }
    }
}
