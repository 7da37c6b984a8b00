// Stand-in for the host's Melnotro.Infrastructure.Validation.IValidationResult: the errors a validator found for an entity.
using System.Collections.Generic;

namespace Melnotro.Infrastructure.Validation
{
    public interface IValidationResult
    {
        bool HasErrors { get; }

        IEnumerable<IValidationError> Errors { get; }

        IEnumerable<IValidationError> GetErrorsForProperty(string propertyName);
    }
}
