// Stand-in for the host's Layer Stack Manager engine type Melnotro.LayerStackManager.Implementation.Validators.BranchValidatorBase.
using Melnotro.Infrastructure.Validation;

namespace Melnotro.LayerStackManager.Implementation.Validators
{
    public class BranchValidatorBase : IValidator<IBranch, IStackupDocument>
    {
    }
}
