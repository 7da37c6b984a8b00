/*
 * Caches view models under parameter keys and keeps the distinct set of cached view models, so
 * callers can look up by key or ask whether a view model is cached at all. Both collections change
 * only through Add and Clear, which keep them in step.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Edp.Interfaces.Extenstions;
using System.Collections.Generic;

namespace Melnotro.Designer.InteractiveProperties.Views
{
    /// <summary>
    /// One viewModel in cache could be referenced by multiple keys: viewModelKey, dataObjectsKey.
    /// </summary>
    internal class ViewModelCacheItem
    {
        private readonly Dictionary<ViewModelParameters, BaseViewModel> dictionaryViewModels;
        private readonly HashSet<BaseViewModel> viewModels;

        public ViewModelCacheItem()
        {
            this.dictionaryViewModels = new Dictionary<ViewModelParameters, BaseViewModel>();
            this.viewModels = new System.Collections.Generic.HashSet<BaseViewModel>();
        }

        public void Add(ViewModelParameters parameters, BaseViewModel viewModel)
        {
            // A key already present keeps its first view model, and the new one is not added to
            // the set either.
            if (!dictionaryViewModels.ContainsKey(parameters))
            {
                dictionaryViewModels.Add(parameters, viewModel);
                viewModels.Add(viewModel);
            }
        }

        public void Clear()
        {
            dictionaryViewModels.Clear();
            viewModels.Clear();
        }

        public IEnumerable<BaseViewModel> ViewModels => viewModels;

        /// <summary>
        /// Throws KeyNotFoundException for an unknown key; ContainsKey or TryGetValueOfType avoid
        /// that.
        /// </summary>
        public BaseViewModel this[ViewModelParameters key] => dictionaryViewModels[key];

        public bool ContainsKey(ViewModelParameters key)
        {
            return dictionaryViewModels.ContainsKey(key);
        }

        public bool TryGetValueOfType<T>(ViewModelParameters key, out T viewModel) where T: BaseViewModel
        {
            return this.dictionaryViewModels.TryGetValueOfType(key, out viewModel);
        }

        public bool ContainsViewModel(BaseViewModel viewModel)
        {
            // Null is reported as not cached rather than passed to the set.
            if(viewModel == null)
            {
                return false;
            }

            return viewModels.Contains(viewModel);
        }
    }
}
