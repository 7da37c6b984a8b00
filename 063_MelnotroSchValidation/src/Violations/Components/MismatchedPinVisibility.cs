/*
 * Reports a pin that is visible in one sub-part but hidden in another. The visible pin is passed
 * first and the hidden one second, and the message is fixed text that names neither pin.
 */
using RT_Workspace;
using Melnotro.Sch.SignalCreator.Model;

namespace Melnotro.Sch.Validation.Violations.Components
{
    public class MismatchedPinVisibility : PinInfosViolationBase
    {
        public MismatchedPinVisibility(PinInfo pin, PinInfo hiddenPin)
            : base(TErrorKind.MismatchedPinVisibility, pin, hiddenPin)
        {
        }

        public override string Description()
        {
            return "Pin is visible in one sub-part and hidden in another sub-part";
        }
    }
}
