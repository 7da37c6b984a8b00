// Stand-in for the host's Layer Stack Manager engine type Melnotro.LayerStackManager.Implementation.Validators.TransmissionLineValidatorBase.
using Melnotro.Infrastructure.Validation;

namespace Melnotro.LayerStackManager.Implementation.Validators
{
    public class TransmissionLineValidatorBase : IValidator<ITransmissionLine, IStackupDocument>
    {
    }
}
