using System.Collections.Generic;

namespace Melnotro.Edp.ComponentSearch.View.ViewModels.Filters
{
    /// <summary>
    /// The filter views made for each panel view model id, kept until disposed.
    /// </summary>
    public static class ParameterFiltersModelsFactory
    {
        private static readonly Dictionary<string, ParameterFiltersViewModel> FiltersViews = new Dictionary<string, ParameterFiltersViewModel>();

        public static ParameterFiltersViewModel GetFiltersView(string viewModelId)
        {
            if (!FiltersViews.TryGetValue(viewModelId, out var view))
            {
                FiltersViews[viewModelId] = view = new ParameterFiltersViewModel();
            }

            return view;
        }

        public static void DisposeFiltersView(string viewModelId) => FiltersViews.Remove(viewModelId);
    }
}
