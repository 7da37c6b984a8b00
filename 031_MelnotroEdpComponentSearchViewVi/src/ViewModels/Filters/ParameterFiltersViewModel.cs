/*
 * Keeps a context's parameter filters and counts how often each parameter value appears among the
 * found components. Filters collect selected values per parameter name without duplicates. Facets
 * are rebuilt from scratch on every update and then announced with a single change notification.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Melnotro.Controls.Wpf;
using Melnotro.Edp.ComponentSearch.Interfaces.Models;
using Melnotro.Edp.Search.Common.Interfaces.Dto.Filters;
using Melnotro.Edp.Search.Common.View.ViewModels;

namespace Melnotro.Edp.ComponentSearch.View.ViewModels.Filters
{
    /// <summary>
    /// The parameter filters of a context and the values found for each parameter (facets).
    /// </summary>
    public class ParameterFiltersViewModel : NotifyPropertyChangedBase
    {
        public ObservableCollection<ParameterFilter> Filters { get; } = new ObservableCollection<ParameterFilter>();
        public Dictionary<string, Dictionary<string, int>> Facets { get; } = new Dictionary<string, Dictionary<string, int>>();
        public ISearchPanelViewModel SearchPanelViewModel { get; set; }

        public IEnumerable<ParameterFilter> GetSelected() => Filters.Where(f => f.IsSelected);

        /// <summary>Selects a value of a parameter, adding the parameter's filter when it has none.</summary>
        public void Select(string parameterName, string value)
        {
            // Only the first filter with this parameter name is used, so all selections for one
            // parameter share a single filter.
            var filter = Filters.FirstOrDefault(f => f.ParameterName == parameterName);
            if (filter == null)
            {
                Filters.Add(filter = new ParameterFilter(parameterName));
            }

            if (!filter.Values.Contains(value))
            {
                filter.Values.Add(value);
            }
        }

        public void UpdateFacets(IEnumerable<IComponent> components)
        {
            Facets.Clear();
            // Components with no parameters are skipped so that SelectMany never meets a null
            // collection.
            foreach (var parameter in components.Where(c => c.Parameters != null).SelectMany(c => c.Parameters))
            {
                if (!Facets.TryGetValue(parameter.Key, out var counts))
                {
                    Facets[parameter.Key] = counts = new Dictionary<string, int>();
                }

                // A value not seen yet leaves count at 0, so its first occurrence stores 1. For
                // example, Resistance values 10k, 10k and 1k give 10k a count of 2 and 1k a count
                // of 1.
                counts.TryGetValue(parameter.Value, out var count);
                counts[parameter.Value] = count + 1;
            }

            // Facets is changed in place, so this notification is what tells bindings to read it
            // again.
            OnPropertyChanged(nameof(Facets));
        }
    }
}
