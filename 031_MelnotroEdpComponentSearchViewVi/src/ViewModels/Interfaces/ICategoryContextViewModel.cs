/*
 * Describes what the panel needs from one category of one search source: the source and category,
 * their search state and parameter filters, whether the source is managed or online, and calls to
 * refresh, save grid layout and read the current source key.
 */
using System.Threading.Tasks;
using Melnotro.Edp.ComponentSearch.Interfaces.SearchSources;
using Melnotro.Edp.ComponentSearch.View.ViewModels.Filters;

namespace Melnotro.Edp.ComponentSearch.View.ViewModels.Interfaces
{
    /// <summary>
    /// One category of one search source as the panel shows it.
    /// </summary>
    public interface ICategoryContextViewModel
    {
        ISearchSource SearchSource { get; }
        CategoryViewModel CategoryViewModel { get; }
        SearchContextViewModel SearchContextViewModel { get; }
        ParameterFiltersViewModel ParameterFilters { get; }
        bool IsManaged { get; }
        bool IsOnline { get; }
        Task RefreshContext();
        void SaveGridAreaSettingsForCurrentContext(bool updateConext);
        void RaiseActiveDocumentTypeChanged();
        string GetCurrentSearchSourceKey();
    }
}
