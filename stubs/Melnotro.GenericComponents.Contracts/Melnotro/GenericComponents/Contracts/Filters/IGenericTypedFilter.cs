// Stand-in for the host's Melnotro.GenericComponents.Contracts.Filters.IGenericTypedFilter.
namespace Melnotro.GenericComponents.Contracts.Filters
{
    public interface IGenericTypedFilter
    {
        string Name { get; }
    }
}
