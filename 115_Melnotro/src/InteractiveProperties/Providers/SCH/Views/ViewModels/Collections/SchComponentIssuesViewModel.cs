/*
 * Shows the health issues of one selected schematic component. Reload asks the data provider
 * whether exactly one component is selected and where it came from. It then fetches that
 * component's issues asynchronously from ComponentHealthService and fills ComponentIssues and
 * HasIssues for binding.
 */
using Melnotro.ComponentHealth.Common;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Common.Contracts;
using Melnotro.Dxp.Classes;
using Melnotro.Edp.UI.Controls.ComponentHealth;
using System.Linq;
using System.Windows.Input;

namespace InteractiveProperties.Providers.SCH.Views.ViewModels.Collections
{
    public class SchComponentIssuesViewModel : NotifyPropertyChangedBase
    {
        private readonly ISchComponentDataProvider dataProvider;
        private bool hasIssues;
        private ICommand libraryHealthAnalyticsDetailShowCommand;

        /// <summary>
        /// Created once, on first read. Running it only records an analytics event and opens
        /// nothing itself.
        /// </summary>
        public ICommand LibraryHealthAnalyticsDetailShowCommand =>
            libraryHealthAnalyticsDetailShowCommand ??= new SimpleCommand(() =>
            {
                Analytics.TrackServerScopeFeature("InteractiveProperties", "Component.Health.OpenDetails.IPP");
            });

        public bool HasIssues { get => hasIssues; set => Set(ref hasIssues, value); }
        public ObservableCollectionEx<ComponentIssuesInfo> ComponentIssues { get; }

        public SchComponentIssuesViewModel(ISchComponentDataProvider dataProvider)
        {
            this.dataProvider = dataProvider;
            ComponentIssues = new ObservableCollectionEx<ComponentIssuesInfo>();
        }

        /// <summary>
        /// This is async void, so callers cannot await it, and a later call may start before an
        /// earlier fetch finishes.
        /// </summary>
        public async void Reload()
        {
            var dataObjectsCount = dataProvider.GetDataObjectsCount();
            // Zero or several selected objects clear the flag but leave ComponentIssues as it was.
            if (dataObjectsCount != 1)
            {
                HasIssues = false;
                return;
            }

            var componentSource = dataProvider.GetFirstComponentSource();
            if (componentSource == ComponentSource.LibraryOrFootprint)
            {
                HasIssues = false;
                return;
            }

            var componentItemGuid = dataProvider.GetFirstComponentItemGuid();
            var vaultGuid = dataProvider.GetFirstComponentVaultGuid();
            var componentIssues = await ComponentHealthService.GetComponentIssues(componentItemGuid);
            // A null result counts as no issues. An empty list also gives HasIssues false, but the
            // list is still replaced.
            if (componentIssues != null)
            {
                ComponentIssues.ReplaceAllSuppressChangeEvents(componentIssues);
                HasIssues = componentIssues.Any();
            }
            else
            {
                ComponentIssues.Clear();
                HasIssues = false;
            }
        }
    }
}
