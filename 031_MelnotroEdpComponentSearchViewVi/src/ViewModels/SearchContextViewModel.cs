/*
 * Runs the search of one category context and keeps its results, filters and error state.
 * ApplyFiltersAsync sends the keyword, the category (none for the all-category) and any requested
 * revision GUIDs to the context's search source. It then keeps only results that pass the
 * latest-revision switch and every selected and hidden parameter filter, and rebuilds the facets
 * from the unfiltered results. SuppressSearchStart holds searches back; a search asked for
 * meanwhile only sets IsSearchPending, and starting it again is left to the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Melnotro.Controls.Wpf;
using Melnotro.Edp.ComponentSearch.Interfaces.Models;
using Melnotro.Edp.ComponentSearch.Interfaces.Settings.Filter;
using Melnotro.Edp.ComponentSearch.View.ViewModels.Filters;
using Melnotro.Edp.ComponentSearch.View.ViewModels.Results;
using Melnotro.Edp.Search.Common.Interfaces.Dto.Filters;
using Melnotro.Edp.Search.Common.View.ViewModels.Filters;

namespace Melnotro.Edp.ComponentSearch.View.ViewModels
{
    /// <summary>
    /// The search of one category context: the keyword goes to the search source, then the
    /// selected and hidden parameter filters and the latest-revision switch narrow what it found.
    /// </summary>
    public class SearchContextViewModel : NotifyPropertyChangedBase
    {
        private readonly CategoryContextViewModel context;
        /// <summary>
        /// Applied together with the selected filters but not shown as selected; SetHiddenFilters
        /// replaces them as a whole.
        /// </summary>
        private readonly List<ParameterFilter> hiddenFilters = new List<ParameterFilter>();
        /// <summary>
        /// Nesting count of open suppress blocks; a search runs only at zero.
        /// </summary>
        private int suppressSearchCount;
        private bool isLoading;
        private bool filtersExpanded;

        public SearchContextViewModel(CategoryContextViewModel context)
        {
            this.context = context;
        }

        public KeywordFilterViewModel SearchKeywordFilter { get; } = new KeywordFilterViewModel();
        public ParameterFiltersViewModel ParameterFilters { get; } = new ParameterFiltersViewModel();
        public SearchResultViewModel SearchResultViewModel { get; } = new SearchResultViewModel();
        public ComponentDetailsViewModel ComponentDetailsViewModel { get; } = new ComponentDetailsViewModel();
        public BreadcrumpsViewModel BreadcrumpsViewModel { get; } = new BreadcrumpsViewModel();
        public FiltersSettings FiltersSettings { get; set; } = new FiltersSettings();

        /// <summary>
        /// Once set, it is sent as the revision GUIDs of every later search until it is replaced.
        /// </summary>
        public List<string> MultipleRevisionGuids { get; private set; }
        /// <summary>
        /// On by default, so results that are not the latest revision are hidden.
        /// </summary>
        public bool IsOnlyLatest { get; set; } = true;
        public bool IsSearchPending { get; private set; }
        public string ErrorText { get; private set; }
        public Exception Error { get; private set; }
        public bool FiltersPopupExpanded { get; set; }
        public string FixedAreaHeader { get; set; }
        public string ResultsAreaHeader { get; set; }
        public bool IsFixedRowsHeadersVisible { get; set; }

        public bool IsLoading
        {
            get => isLoading;
            set => Set(ref isLoading, value);
        }

        public bool FiltersExpanded
        {
            get => filtersExpanded;
            set => Set(ref filtersExpanded, value);
        }

        public bool AnySelectedFilters => ParameterFilters.GetSelected().Any();

        /// <summary>
        /// Null unless exactly one row is selected; no selection and several selected rows are
        /// treated alike.
        /// </summary>
        public ComponentViewModel SingleSelectedComponent =>
            SearchResultViewModel.SelectedComponents.Count == 1 ? SearchResultViewModel.SelectedComponents[0] : null;

        /// <summary>Sets the value without announcing it, so the view does not animate the change.</summary>
        public void SetFiltersExpandedValue(bool value) => filtersExpanded = value;

        public void SetHiddenFilters(IEnumerable<ParameterFilter> filters)
        {
            hiddenFilters.Clear();
            // A null argument simply clears the hidden filters.
            hiddenFilters.AddRange(filters ?? Enumerable.Empty<ParameterFilter>());
        }

        public void SetError(string message, Exception exception)
        {
            ErrorText = message;
            Error = exception;
            // Only ErrorText is announced; Error changes alongside it without a notification.
            OnPropertyChanged(nameof(ErrorText));
        }

        public IDisposable SuppressSearchStart()
        {
            suppressSearchCount++;
            // Example: two nested blocks raise the count to 2, and disposing one leaves 1, so
            // searches stay held. Releaser forgets its action after the first Dispose, so each
            // block lowers the count only once.
            return new Releaser(() => suppressSearchCount--);
        }

        public void SaveFiltersSettings() => context.SaveFiltersSettings();

        public void SaveFavoriteFiltersSettings() => context.SaveFavoriteFiltersSettings();

        public void UpdateFacetsIfNeeded(bool updateCounts)
        {
            if (updateCounts)
            {
                // Facet counts here come from the rows on the grid, after filtering, whereas
                // ApplyFiltersAsync builds them from the unfiltered results.
                ParameterFilters.UpdateFacets(SearchResultViewModel.FoundComponents.Select(c => c.Component));
            }

            OnPropertyChanged(nameof(ParameterFilters));
        }

        /// <summary>Shows the given revisions only, whatever the keyword.</summary>
        public Task SearchMultipleRevisionsAsync(List<string> revisionGuids)
        {
            MultipleRevisionGuids = revisionGuids;
            return ApplyFiltersAsync();
        }

        /// <summary>
        /// A search asked for while searches are suppressed or the context is frozen is only
        /// recorded. A failing source leaves the grid empty with the error text set.
        /// </summary>
        public async Task ApplyFiltersAsync()
        {
            // Checked before IsLoading is set, so a held search never shows a loading state.
            if (suppressSearchCount > 0 || context.IsUpdateFrozen)
            {
                IsSearchPending = true;
                return;
            }

            IsSearchPending = false;
            IsLoading = true;
            try
            {
                // The all-category searches with a null category id, across the whole source.
                var categoryId = context.CategoryViewModel.IsAllCategory ? null : context.CategoryViewModel.Id;
                // Null revision GUIDs become an empty array, so the source always gets a
                // collection; ConfigureAwait(true) resumes on the captured context that owns the
                // bound collections.
                var found = await context.SearchSource
                                         .SearchAsync(categoryId, SearchKeywordFilter.Text, (IReadOnlyCollection<string>)MultipleRevisionGuids ?? new string[0])
                                         .ConfigureAwait(true);
                var filters = ParameterFilters.GetSelected().Concat(hiddenFilters).ToList();
                // A component passes only if it is the latest revision (when IsOnlyLatest is set)
                // and matches every filter; with no filters All is true. Example: filters Color in
                // {red} and Size in {S} against Color=Red, Size=M fails on Size.
                var shown = found.Where(c => (!IsOnlyLatest || c.IsLatestRevision) && filters.All(f => Matches(c, f))).ToList();
                SearchResultViewModel.SetComponents(shown.Select(c => new ComponentViewModel(c)));
                // Facets are built from everything the source returned, before the parameter
                // filters and the latest-revision switch.
                ParameterFilters.UpdateFacets(found);
                // Clears any error left over from an earlier failed search.
                SetError(null, null);
            }
            catch (Exception e)
            {
                // Any exception, including one from filtering or from updating the facets, empties
                // the grid and keeps its message.
                SearchResultViewModel.SetComponents(Enumerable.Empty<ComponentViewModel>());
                SetError("Search failed: " + e.Message, e);
            }
            finally
            {
                // Runs on success and on failure, so the loading state never sticks.
                IsLoading = false;
            }
        }

        private static bool Matches(IComponent component, ParameterFilter filter)
        {
            // A component with no parameters, or without the named one, fails the filter;
            // otherwise its value must equal one of the filter's values, ignoring case.
            return component.Parameters != null
                   && component.Parameters.TryGetValue(filter.ParameterName, out var value)
                   && filter.Values.Contains(value, StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Disposable handle that runs its action at most once.
        /// </summary>
        private sealed class Releaser : IDisposable
        {
            private Action release;

            public Releaser(Action release) => this.release = release;

            public void Dispose()
            {
                release?.Invoke();
                release = null;
            }
        }
    }
}
