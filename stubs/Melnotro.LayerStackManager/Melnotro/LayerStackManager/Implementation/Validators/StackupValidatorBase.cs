// Stand-in for the host's Layer Stack Manager engine type Melnotro.LayerStackManager.Implementation.Validators.StackupValidatorBase.
using Melnotro.Infrastructure.Validation;

namespace Melnotro.LayerStackManager.Implementation.Validators
{
    public class StackupValidatorBase : IValidator<IStackup, IStackupDocument>
    {
    }
}
