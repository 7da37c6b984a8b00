// Stand-in for the host's Melnotro.Infrastructure.Validation.IValidationError: one error, bound to a property or to the entity as a whole.
namespace Melnotro.Infrastructure.Validation
{
    public interface IValidationError
    {
        string PropertyName { get; }

        object Content { get; }
    }
}
