/*
 * Fetches filter collections for a component-type string from the generic components service and
 * caches them per type. The indexer reloads whenever an entry is missing, null or empty, so empty
 * results are fetched again on every access.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.Views;
using Melnotro.GenericComponents.Contracts;

namespace InteractiveProperties.Providers.SCH.Views.ViewModels
{
  public class GenericComponentParametersProvider
  {
    private readonly SchGenericComponentViewModel viewModel;
    private readonly Dictionary<string, IReadOnlyCollection<Melnotro.GenericComponents.Contracts.Filters.Filter>> loadedParameters;

    public IReadOnlyCollection<Melnotro.GenericComponents.Contracts.Filters.Filter> this[string key]
    {
      get
      {
        // InitParametersFromServer returns an already completed task, so the await in
        // LoadParametersForType continues synchronously and stores the entry before it is read
        // below.
        if (!loadedParameters.ContainsKey(key) || loadedParameters[key] == null || !loadedParameters[key].Any())
          LoadParametersForType(key);

        return loadedParameters[key];
      }
    }

    private async void LoadParametersForType(string type)
    {
      try
      {
        loadedParameters[type] = await InitParametersFromServer(type);
      }
      catch
      {
        // Exceptions from GetFilters surface at the await and leave an empty list cached.
        loadedParameters[type] = new List<Melnotro.GenericComponents.Contracts.Filters.Filter>();
      }
    }

    private async Task<IReadOnlyCollection<Melnotro.GenericComponents.Contracts.Filters.Filter>> InitParametersFromServer(string componentType)
    {
      var allParameters = GenericComponentsServiceEntry.Instance?.GetFilters(componentType);
      // A null service instance or null result becomes an empty list.
      return await Task.FromResult(allParameters ?? new List<Melnotro.GenericComponents.Contracts.Filters.Filter>());
    }

    public GenericComponentParametersProvider(SchGenericComponentViewModel viewModel)
    {
      this.viewModel = viewModel;
      loadedParameters = new Dictionary<string, IReadOnlyCollection<Melnotro.GenericComponents.Contracts.Filters.Filter>>();
    }
  }
}
