// Stand-in for the host's Layer Stack Manager engine type Melnotro.LayerStackManager.Implementation.Validators.ViaSpanValidatorBase.
using Melnotro.Infrastructure.Validation;

namespace Melnotro.LayerStackManager.Implementation.Validators
{
    public class ViaSpanValidatorBase : IValidator<IViaSpan, IStackupDocument>
    {
    }
}
