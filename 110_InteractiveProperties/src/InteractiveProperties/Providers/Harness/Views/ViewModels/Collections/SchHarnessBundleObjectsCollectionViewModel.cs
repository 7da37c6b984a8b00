/*
 * Builds and caches one item view model per bundle object taken from the source. The list is built
 * lazily on first read of BundleObjects, and NotifyPropertiesChanged discards it so the next read
 * rebuilds it from the source's current objects.
 */
using Melnotro.Common.Wpf;
using Melnotro.Designer.InteractiveProperties.Views;
using InteractiveProperties.Providers.Harness.DataModel.Wrappers.HarnessBunchObjects;
using InteractiveProperties.Providers.Harness.Views.Contracts;
using InteractiveProperties.Providers.Harness.Views.ViewModels.Bundle;

namespace InteractiveProperties.Providers.Harness.Views.ViewModels.Collections
{
    public class SchHarnessBundleObjectsCollectionViewModel : BaseViewModel, IHarnessBundleObjectsViewModel
    {
        private ObservableCollectionEx<SchHarnessBundleObjectViewModel> bundleObjects;

        /// <summary>
        /// The first read builds the collection and later reads return the same instance until
        /// NotifyPropertiesChanged clears the field.
        /// </summary>
        public ObservableCollectionEx<SchHarnessBundleObjectViewModel> BundleObjects => this.bundleObjects ?? (this.bundleObjects = GetBundleObjects());
        protected IHarnessBundleObjectsSource ViewModel { get; }

        public SchHarnessBundleObjectsCollectionViewModel(IHarnessBundleObjectsSource viewModelSource)
        {
            ViewModel = viewModelSource;
        }

        protected virtual ObservableCollectionEx<SchHarnessBundleObjectViewModel> GetBundleObjects()
        {
            var viewModels = new ObservableCollectionEx<SchHarnessBundleObjectViewModel>();
            // A null source list gives an empty collection rather than a null one.
            if (ViewModel.BundleObjects != null)
            {
                foreach (var bundleObject in ViewModel.BundleObjects)
                {
                    viewModels.Add(CreateViewModel(bundleObject));
                }
            }
            return viewModels;
        }

        protected virtual SchHarnessBundleObjectViewModel CreateViewModel(IHarnessBundleObject bundleObject)
        {
            // Each item gets the source and this collection along with its own bundle object.
            return new SchHarnessBundleObjectViewModel(bundleObject, ViewModel, this);
        }

        public void NotifyPropertiesChanged()
        {
            // The cache is cleared before the change is raised, so a binding that re-reads the
            // property gets a freshly built collection, not the old one.
            this.bundleObjects = null;
            OnPropertyChanged(nameof(BundleObjects));
        }
    }
}
