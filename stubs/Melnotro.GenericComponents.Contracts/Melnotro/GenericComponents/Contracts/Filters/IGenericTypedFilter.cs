// Stand-in for the host's Melnotro.GenericComponents.Contracts.Filters.IGenericTypedFilter.
using System.Collections.Generic;

namespace Melnotro.GenericComponents.Contracts.Filters
{
    public interface IGenericTypedFilter
    {
        string Name { get; }

        bool IsFootPrintsFilter { get; }

        IEnumerable<IGenericTypedFilterValue> Values { get; }
    }
}
