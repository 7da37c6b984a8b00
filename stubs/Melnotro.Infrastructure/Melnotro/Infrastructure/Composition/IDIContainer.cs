// Stand-in for the host's DI container contract Melnotro.Infrastructure.Composition.IDIContainer.
namespace Melnotro.Infrastructure.Composition
{
    public interface IDIContainer
    {
        void RegisterType<TFrom, TTo>(ILifetimePolicy lifetimePolicy) where TTo : TFrom;
    }
}
