// Stand-in for the host's Melnotro.Infrastructure.Composition.PerContainerLifetimePolicy: one instance per container.
namespace Melnotro.Infrastructure.Composition
{
    public class PerContainerLifetimePolicy : ILifetimePolicy
    {
    }
}
