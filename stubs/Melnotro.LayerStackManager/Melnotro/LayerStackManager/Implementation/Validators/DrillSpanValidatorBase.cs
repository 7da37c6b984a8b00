// Stand-in for the host's Layer Stack Manager engine type Melnotro.LayerStackManager.Implementation.Validators.DrillSpanValidatorBase.
using Melnotro.Infrastructure.Validation;

namespace Melnotro.LayerStackManager.Implementation.Validators
{
    public class DrillSpanValidatorBase : IValidator<IDrillSpan, IStackupDocument>
    {
    }
}
