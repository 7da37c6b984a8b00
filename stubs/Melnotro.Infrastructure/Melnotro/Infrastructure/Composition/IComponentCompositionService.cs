// Stand-in for the host's Melnotro.Infrastructure.Composition.IComponentCompositionService: finds a registered service by contract name.
namespace Melnotro.Infrastructure.Composition
{
    public interface IComponentCompositionService
    {
        /// <summary>The service registered under the contract name, or null when there is none.</summary>
        T TryResolve<T>(string contractName);
    }
}
