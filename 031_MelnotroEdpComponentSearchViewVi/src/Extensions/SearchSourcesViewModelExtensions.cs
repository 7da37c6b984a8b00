using System.Linq;
using Melnotro.Edp.ComponentSearch.View.ViewModels;

namespace Melnotro.Edp.ComponentSearch.View.Extensions
{
    public static class SearchSourcesViewModelExtensions
    {
        /// <summary>
        /// The All category context of the current source, or null when no category is selected.
        /// </summary>
        public static CategoryContextViewModel GetAllCategorySearchContext(this SearchSourcesViewModel sourcesViewModel)
        {
            var current = sourcesViewModel.GetCurrentContext();
            return current == null ? null : sourcesViewModel.GetAllCategoryContext(current.SearchSource.Guid);
        }
    }
}
