// Stand-in for the host's Layer Stack Manager engine type Melnotro.LayerStackManager.Implementation.Validators.BranchSectionStackValidatorBase.
using Melnotro.Infrastructure.Validation;

namespace Melnotro.LayerStackManager.Implementation.Validators
{
    public class BranchSectionStackValidatorBase : IValidator<IBranchSectionStack, IStackupDocument>
    {
    }
}
