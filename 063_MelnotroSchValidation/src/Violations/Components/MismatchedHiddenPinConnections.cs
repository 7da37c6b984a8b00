/*
 * Reports two hidden pins whose connections disagree. PartViolationBase's sibling
 * PinInfosViolationBase stores the pair as Pin1 and Pin2, and the message names both pins by
 * designator in the order given to the constructor.
 */
using RT_Workspace;
using Melnotro.Sch.SignalCreator.Model;

namespace Melnotro.Sch.Validation.Violations.Components
{
    public class MismatchedHiddenPinConnections : PinInfosViolationBase
    {
        public MismatchedHiddenPinConnections(PinInfo hiddenPin1, PinInfo hiddenPin2)
            : base(TErrorKind.MismatchedHiddenPinConnections, hiddenPin1, hiddenPin2)
        {
        }

        public override string Description()
        {
            var designator1 = Pin1.GetDesignator("-");
            var designator2 = Pin2.GetDesignator("-");
            return "Mismatched hidden pin connections Pin " + designator1 + " and Pin " + designator2;
        }
    }
}
