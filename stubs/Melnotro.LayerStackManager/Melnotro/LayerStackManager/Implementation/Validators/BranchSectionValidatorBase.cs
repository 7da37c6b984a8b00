// Stand-in for the host's Layer Stack Manager engine type Melnotro.LayerStackManager.Implementation.Validators.BranchSectionValidatorBase.
using Melnotro.Infrastructure.Validation;

namespace Melnotro.LayerStackManager.Implementation.Validators
{
    public class BranchSectionValidatorBase : IValidator<IBranchSection, IStackupDocument>
    {
    }
}
