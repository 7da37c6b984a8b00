// Stand-in for the host's Melnotro.Infrastructure.Composition.ILifetimePolicy.
namespace Melnotro.Infrastructure.Composition
{
    public interface ILifetimePolicy
    {
    }
}
