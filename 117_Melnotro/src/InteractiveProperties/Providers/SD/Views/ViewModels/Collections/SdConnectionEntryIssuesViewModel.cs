/*
 * Keeps the list of known health issues for the selection of the owning connection entry view
 * model, and a HasIssues flag for the view. Reload reads the owner's data objects. Unless exactly
 * one managed entry is selected it empties the list; otherwise it asks ComponentHealthService for
 * that entry's issues by its item GUID. The command only tracks an analytics feature.
 */
using System.Linq;
using System.Windows.Input;
using Melnotro.ComponentHealth.Common;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Common.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.SD.Views;
using Melnotro.Dxp.Classes;
using Melnotro.Edp.UI.Controls.ComponentHealth;

namespace InteractiveProperties.Providers.SD.Views.ViewModels.Collections
{
    /// <summary>
    /// Known health issues of the part of a single selected connection entry that comes from a
    /// vault; a local entry has none to look up.
    /// </summary>
    public class SdConnectionEntryIssuesViewModel : NotifyPropertyChangedBase
    {
        private readonly SdConnectionEntryViewModel viewModel;
        private bool hasIssues;
        private ICommand libraryHealthAnalyticsDetailShowCommand;

        public SdConnectionEntryIssuesViewModel(SdConnectionEntryViewModel viewModel)
        {
            this.viewModel = viewModel;
            ComponentIssues = new ObservableCollectionEx<ComponentIssuesInfo>();
        }

        /// <summary>
        /// Created on first read and then reused. Its action only records the analytics feature.
        /// </summary>
        public ICommand LibraryHealthAnalyticsDetailShowCommand =>
            libraryHealthAnalyticsDetailShowCommand ??= new SimpleCommand(() =>
            {
                Analytics.TrackServerScopeFeature("InteractiveProperties", "Component.Health.OpenDetails.IPP");
            });

        public bool HasIssues { get => hasIssues; set => Set(ref hasIssues, value); }

        public ObservableCollectionEx<ComponentIssuesInfo> ComponentIssues { get; }

        /// <summary>
        /// Looked up for exactly one selected entry whose part is in a vault.
        /// </summary>
        public async void Reload()
        {
            // Copied once so that the count check and the index below read the same snapshot. Null
            // DataObjects gives null here, which clears the list.
            var entries = viewModel.DataObjects?.ToList();
            // Two selected entries clear the list even when both are managed, and so does one
            // local entry.
            if (entries == null || entries.Count != 1 || entries[0].Source != ComponentSource.Managed)
            {
                ComponentIssues.Clear();
                HasIssues = false;
                return;
            }

            // The caller does not wait for this. The list and flag change only when the lookup
            // completes.
            var componentIssues = await ComponentHealthService.GetComponentIssues(entries[0].ItemGUID);
            if (componentIssues != null)
            {
                ComponentIssues.ReplaceAllSuppressChangeEvents(componentIssues);
                // An empty but non-null result still replaces the list and sets HasIssues to
                // false.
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
