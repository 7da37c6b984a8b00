/*
 * Holds the settings of a find-similar search for one component: the parameters the results must
 * share and the columns to show. The selected parameters start as the component's parameter names
 * that are also shown as result columns. Applying hands this object to the caller's action, which
 * can build filters with GetAppliedFilters and a source with GetAppliedSearchSource. Any later
 * change to the selection clears IsApplied.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Melnotro.Controls.Wpf;
using Melnotro.Edp.ComponentSearch.Interfaces.SearchSources;
using Melnotro.Edp.ComponentSearch.View.Features;
using Melnotro.Edp.Search.Common.Interfaces.Dto.Filters;

namespace Melnotro.Edp.ComponentSearch.View.ViewModels.FindSimilarComponents
{
    /// <summary>
    /// The find-similar settings: which parameters of the original component the similar ones must
    /// share. Apply runs the search at once and marks the settings applied until they change.
    /// </summary>
    public class FindSimilarComponentsViewModel : NotifyPropertyChangedBase
    {
        private readonly ISearchSource originalSource;
        private bool isApplied;

        public FindSimilarComponentsViewModel(ComponentViewModel componentViewModel,
                                              ComponentSearchFeatureSupportViewModel featureSupport,
                                              SearchSourcesViewModel searchSourcesViewModel,
                                              Action<FindSimilarComponentsViewModel> apply,
                                              List<string> originalColumnsToShowInResults)
        {
            ComponentViewModel = componentViewModel;
            FeatureSupport = featureSupport;
            // The source is captured when the dialog is built, so switching sources later does not
            // change where similar components are searched.
            originalSource = searchSourcesViewModel.GetCurrentContext()?.SearchSource;
            ColumnsToShowInResults = originalColumnsToShowInResults;
            var parameters = componentViewModel.Component.Parameters ?? new Dictionary<string, string>();
            // With columns Value and Package and a component that has Value, Tolerance and
            // Package, the selection starts as Value and Package; a null column list leaves it
            // empty.
            SelectedParameters = new HashSet<string>(parameters.Keys.Where(k => originalColumnsToShowInResults?.Contains(k) == true));
            ApplyCommand = new SimpleCommand(() =>
            {
                apply(this);
                // The settings are marked applied only after the action returns; if the action
                // throws, IsApplied keeps its previous value.
                IsApplied = true;
            });
        }

        public ComponentViewModel ComponentViewModel { get; }
        public ComponentSearchFeatureSupportViewModel FeatureSupport { get; }
        public List<string> ColumnsToShowInResults { get; set; }
        public HashSet<string> SelectedParameters { get; }
        public ICommand ApplyCommand { get; }

        public bool IsApplied
        {
            get => isApplied;
            private set => Set(ref isApplied, value);
        }

        public void SetParameterSelected(string parameterName, bool selected)
        {
            // HashSet Add and Remove report whether the set changed, so selecting an already
            // selected parameter leaves IsApplied as it is.
            if (selected ? SelectedParameters.Add(parameterName) : SelectedParameters.Remove(parameterName))
            {
                IsApplied = false;
            }
        }

        /// <summary>One filter a selected parameter, on the original component's value.</summary>
        public IEnumerable<ParameterFilter> GetAppliedFilters() =>
            SelectedParameters.Where(p => ComponentViewModel.Component.Parameters.ContainsKey(p))
                              .Select(p => new ParameterFilter(p, ComponentViewModel.Component.Parameters[p]))
                              .ToList();

        /// <summary>
        /// Each call builds a new source that wraps the captured original source and this
        /// component.
        /// </summary>
        public ISearchSource GetAppliedSearchSource() => new SimilarComponentsSearchSource(originalSource, ComponentViewModel.Component);
    }
}
