/*
 * Caches generic-component filter lists per component type and fetches a type's list from
 * GenericComponentsServiceEntry when the indexer needs it. A missing, null or empty entry triggers
 * a load, and a failed load stores an empty list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Melnotro.GenericComponents.Contracts;
using Melnotro.GenericComponents.Contracts.Filters;

namespace Melnotro.Sch.DataModel.Utils
{
    public class GenericComponentParametersProvider
    {
        private Dictionary<string, IReadOnlyCollection<IGenericTypedFilter>> loadedParameters;
        public IReadOnlyCollection<IGenericTypedFilter> this[string key]
        {
            get { 
                // LoadParametersForType is async void, but the task it awaits is already complete,
                // so the entry is written before the next line reads it.
                if (!loadedParameters.ContainsKey(key) || loadedParameters[key] == null || !loadedParameters[key].Any())
                    LoadParametersForType(key);
                return loadedParameters[key]; }
        }

        private async void LoadParametersForType(string type)
        {
            try
            {
                loadedParameters[type] = await InitParametersFromServer(type);
            }
            catch (System.Exception)
            {
                // An empty list makes the next lookup for that type load again.
                loadedParameters[type] = new List<IGenericTypedFilter>();
            }
        }


        private async Task<IReadOnlyCollection<IGenericTypedFilter>> InitParametersFromServer(string componentType)
        {
            // Instance may be null and GetFilters may return null; either way the result is an
            // empty list.
            IReadOnlyCollection<IGenericTypedFilter> readableFilters = GenericComponentsServiceEntry.Instance?.GetFilters(componentType);

            return await Task.FromResult(readableFilters ?? new List<IGenericTypedFilter>());
        }

        public GenericComponentParametersProvider()
        {
            loadedParameters = new Dictionary<string, IReadOnlyCollection<IGenericTypedFilter>>();
        }
    }
}
