// Stand-in for the host's Layer Stack Manager engine type Melnotro.LayerStackManager.Implementation.Validators.ImpedanceProfileValidatorBase.
using Melnotro.Infrastructure.Validation;

namespace Melnotro.LayerStackManager.Implementation.Validators
{
    public class ImpedanceProfileValidatorBase : IValidator<IImpedanceProfile, IStackupDocument>
    {
    }
}
