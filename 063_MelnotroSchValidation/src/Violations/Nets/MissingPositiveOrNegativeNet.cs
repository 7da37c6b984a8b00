/*
 * Reports a differential pair that lacks one of its nets. Neither signal is read here, so only the
 * pair's name appears in the message.
 */
using RT_Workspace;
using Melnotro.Sch.Compilation.Model;

namespace Melnotro.Sch.Validation.Violations.Nets
{
    public class MissingPositiveOrNegativeNet : DifferentialPairViolationBase
    {
        public MissingPositiveOrNegativeNet(TErrorKind errorKind, DifferentialPairInfo differentialPair) : base(errorKind, differentialPair)
        {
        }

        public override string Description()
        {
            return $"Missing Positive or Negative Net for differential pair [{DifferentialPair.Name}]";
        }
    }
}
