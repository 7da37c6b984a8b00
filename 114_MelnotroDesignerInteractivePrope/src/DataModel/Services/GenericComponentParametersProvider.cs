/*
 * Caches, per component type, the generic-component filters returned by the generic components
 * service, and answers footprint queries from them. A single lazily created instance owns the
 * cache. The indexer loads a type when its entry is missing, null or empty, and both footprint
 * methods read through the indexer. Loading goes through an async void method, but the fetch
 * completes synchronously, so the entry is written before the indexer reads it back.
 */
using Melnotro.GenericComponents.Contracts;
using Melnotro.GenericComponents.Contracts.Filters;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Services
{
    public class GenericComponentParametersProvider
    {
        private readonly Dictionary<string, IReadOnlyCollection<IGenericTypedFilter>> loadedParameters;

        private GenericComponentParametersProvider()
        {
            loadedParameters = new Dictionary<string, IReadOnlyCollection<IGenericTypedFilter>>();
        }

        private static readonly Lazy<GenericComponentParametersProvider> instance =
            new(() => new GenericComponentParametersProvider());

        public static GenericComponentParametersProvider Instance
        {
            get => instance.Value;
        }

        public IReadOnlyCollection<IGenericTypedFilter> this[string key]
        {
            get
            {
                // An empty cached collection counts as not loaded, so a type with no filters is
                // fetched again on every access.
                if (!loadedParameters.ContainsKey(key) || loadedParameters[key] == null || !loadedParameters[key].Any())
                {
                    LoadParametersForType(key);
                }

                return loadedParameters[key];
            }
        }

        public List<string> GetFootPrintsForType(string componentType)
        {
            var filters = this[componentType];
            var footPrints = new List<string>();
            foreach (var filter in filters)
            {
                if (!filter.IsFootPrintsFilter)
                {
                    continue;
                }

                // Only values used at least once are listed, in upper case; for example, display
                // text "sot23" with usage count 2 yields "SOT23". Duplicates across filters are
                // kept.
                footPrints.AddRange(filter.Values
                    .Where(v => v.UsageCount > 0)
                    .Select(v => v.DisplayText.ToUpper()));
            }

            return footPrints;
        }

        public async Task<string> GetFootPrintGuid(string componentType, string footPrintName)
        {
            var filters = this[componentType];
            IGenericTypedFilterValue footPrintsValue = null;
            foreach (var filter in filters)
            {
                if (!filter.IsFootPrintsFilter)
                {
                    continue;
                }

                // Matching ignores case, and the first footprint filter holding a match wins.
                footPrintsValue = filter.Values.FirstOrDefault(f =>
                    string.Equals(f.DisplayText, footPrintName, StringComparison.InvariantCultureIgnoreCase));
                if (footPrintsValue != null)
                {
                    break;
                }
            }

            // With no matching footprint value, the result is an empty string rather than null.
            if (footPrintsValue != null)
            {
                return await footPrintsValue.GetFootPrintGuid();
            }

            return string.Empty;
        }

        private async void LoadParametersForType(string type)
        {
            try
            {
                loadedParameters[type] = await InitParametersFromServer(type);
            }
            catch
            {
                // Any failure caches an empty list, which the indexer treats as unloaded and
                // retries on the next access.
                loadedParameters[type] = new List<IGenericTypedFilter>();
            }
        }

        private async Task<IReadOnlyCollection<IGenericTypedFilter>> InitParametersFromServer(string componentType)
        {
            // A null service instance or a null filter result becomes an empty list.
            var parameters = GenericComponentsServiceEntry.Instance?.GetFilters(componentType);
            return await Task.FromResult(parameters ?? new List<IGenericTypedFilter>());
        }
    }
}
