/*
 * Represents one category of one search source and owns its search context and stored settings.
 * Settings are loaded and saved through the options manager under a key made from the source's
 * unique id and the category id. Each source and category pair therefore keeps its own filters,
 * grid layout and favorites. Freezing is counted, so nested freeze and unfreeze pairs work, and
 * only the last unfreeze runs a search that was requested in the meantime.
 */
using System;
using System.Threading.Tasks;
using Melnotro.Controls.Wpf;
using Melnotro.Edp.ComponentSearch.Interfaces;
using Melnotro.Edp.ComponentSearch.Interfaces.Settings;
using Melnotro.Edp.ComponentSearch.Interfaces.SearchSources;
using Melnotro.Edp.ComponentSearch.View.ViewModels.Filters;
using Melnotro.Edp.ComponentSearch.View.ViewModels.Interfaces;

namespace Melnotro.Edp.ComponentSearch.View.ViewModels
{
    /// <summary>
    /// A category of a search source with its own search, filters and settings. While frozen, a
    /// search only records that the grid is out of date; unfreezing runs it.
    /// </summary>
    public class CategoryContextViewModel : NotifyPropertyChangedBase, ICategoryContextViewModel
    {
        private readonly IComponentSearchOptionsManager optionsManager;
        private int freezeCount;

        public CategoryContextViewModel(ISearchSource searchSource, CategoryViewModel categoryViewModel, IComponentSearchOptionsManager optionsManager)
        {
            SearchSource = searchSource;
            CategoryViewModel = categoryViewModel;
            this.optionsManager = optionsManager;
            // The search context takes this object as its owner, and its details area shares the
            // same options manager so that detail settings persist in the same way.
            SearchContextViewModel = new SearchContextViewModel(this);
            SearchContextViewModel.ComponentDetailsViewModel.OptionsManager = optionsManager;
        }

        public event EventHandler ActiveDocumentTypeChanged;

        public ISearchSource SearchSource { get; }
        public CategoryViewModel CategoryViewModel { get; }
        public SearchContextViewModel SearchContextViewModel { get; }
        public ParameterFiltersViewModel ParameterFilters => SearchContextViewModel.ParameterFilters;
        public bool IsManaged => SearchSource.IsManaged;
        /// <summary>
        /// A non-server source is always treated as online; a server source is online unless it
        /// reports itself as offline.
        /// </summary>
        public bool IsOnline => !(SearchSource is IServerSearchSource serverSource) || !serverSource.IsOffline;
        public bool IsUpdateFrozen => freezeCount > 0;

        public void FreezeContextUpdate() => freezeCount++;

        public void UnfreezeContextUpdate()
        {
            // Extra unfreeze calls at zero are ignored. With a count of 2, the first unfreeze
            // leaves it at 1 and the second reaches 0 and runs the pending search.
            if (freezeCount > 0 && --freezeCount == 0 && SearchContextViewModel.IsSearchPending)
            {
                // The search task is started but not awaited, so this method returns before the
                // filters are applied.
                SearchContextViewModel.ApplyFiltersAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// For example, source id S1 and category id C2 give the key S1/C2.
        /// </summary>
        public string GetCurrentSearchSourceKey() => SearchSource.UniqueId + "/" + CategoryViewModel.Id;

        public void LoadFilterSettings()
        {
            // A key with no saved filters gets fresh default settings, so a missing entry never
            // leaves FiltersSettings null.
            SearchContextViewModel.FiltersSettings = optionsManager.LoadFiltersSettings(GetCurrentSearchSourceKey()) ?? new Melnotro.Edp.ComponentSearch.Interfaces.Settings.Filter.FiltersSettings();
        }

        public void LoadAndApplyFilterSettings()
        {
            LoadFilterSettings();
            SearchContextViewModel.ApplyFiltersAsync().ConfigureAwait(false);
        }

        public void SaveFiltersSettings() => optionsManager.SaveFiltersSettings(GetCurrentSearchSourceKey(), SearchContextViewModel.FiltersSettings);

        public void SaveFavoriteFiltersSettings() => optionsManager.SaveFavoriteFiltersSettings(GetCurrentSearchSourceKey(), new FavoriteFiltersSettings());

        public void SaveGridAreaSettingsForCurrentContext(bool updateConext)
        {
            optionsManager.SaveSearchSettings(GetCurrentSearchSourceKey(), SearchContextViewModel.SearchResultViewModel.Settings);
            if (updateConext)
            {
                // After saving, the result grid reloads the settings stored for this context.
                SearchContextViewModel.SearchResultViewModel.ReloadSearchResultSettingsForCurrentContext();
            }
        }

        public SearchResultSettings LoadSearchSettings() => optionsManager.LoadSearchSettings(GetCurrentSearchSourceKey()) ?? new SearchResultSettings();

        /// <summary>
        /// Unlike LoadAndApplyFilterSettings, this returns the search task so callers can await it.
        /// </summary>
        public Task RefreshContext() => SearchContextViewModel.ApplyFiltersAsync();

        public void RaiseActiveDocumentTypeChanged() => ActiveDocumentTypeChanged?.Invoke(this, EventArgs.Empty);

        public override string ToString() => SearchSource.Name + "/" + CategoryViewModel.DisplayValue;
    }
}
