// Stand-in for the host's Layer Stack Manager engine type Melnotro.LayerStackManager.Implementation.Validators.LayerStackValidatorBase.
using Melnotro.Infrastructure.Validation;

namespace Melnotro.LayerStackManager.Implementation.Validators
{
    public class LayerStackValidatorBase : IValidator<ILayerStack, IStackupDocument>
    {
    }
}
