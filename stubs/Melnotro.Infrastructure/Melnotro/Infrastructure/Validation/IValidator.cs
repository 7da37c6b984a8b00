// Stand-in for the host's Melnotro.Infrastructure.Validation.IValidator: validates an entity against its context.
namespace Melnotro.Infrastructure.Validation
{
    public interface IValidator<in TEntity, in TContext>
    {
    }
}
