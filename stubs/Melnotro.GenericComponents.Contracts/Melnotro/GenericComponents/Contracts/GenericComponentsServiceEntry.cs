// Stand-in for the host's Melnotro.GenericComponents.Contracts.GenericComponentsServiceEntry: the entry to the generic-components service, which is not connected here.
using System.Collections.Generic;
using Melnotro.GenericComponents.Contracts.Filters;

namespace Melnotro.GenericComponents.Contracts
{
    public class GenericComponentsServiceEntry
    {
        /// <summary>
        /// The order the service shows a filter's values in: typed values by their number with the
        /// SI prefix applied ("4.7k" before "10k"), before untyped values, which go by text.
        /// </summary>
        public static IComparer<IGenericTypedFilterValue> GenericTypedFiltersComparer { get; } = new TypedFilterValueComparer();

        /// <summary>Null until a service is connected.</summary>
        public static GenericComponentsServiceEntry Instance { get; set; }

        /// <summary>No filters are known without the service.</summary>
        public IReadOnlyCollection<IGenericTypedFilter> GetFilters(string componentType) => new List<IGenericTypedFilter>();
    }
}
