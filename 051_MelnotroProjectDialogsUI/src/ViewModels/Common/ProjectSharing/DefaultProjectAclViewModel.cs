/*
 * Loads the server's default project sharing list into DefaultShares when the sharing settings
 * section is first expanded. Entries are sorted by priority, then by last modification time, and
 * wrapped as member view models. An organization entry is put in front when the license state and
 * the connection allow it. The file also holds a small view model whose single shared instance,
 * ProgressItem, is created lazily on first access.
 */
using Melnotro.ProjectDialogs.Interfaces;
using Melnotro.ProjectDialogs.Interfaces.Dto;
using Melnotro.Controls.Wpf;
using System.Linq;
using System;
using System.Threading.Tasks;
using FeatureState = Melnotro.Sdk.DxpAppServer.LicenseFeatureState;

namespace Melnotro.ProjectDialogs.UI.ViewModels.Common.ProjectSharing
{
    public class DefaultProjectAclViewModel : NotifyPropertyChangedBase
    {
        private readonly IProjectsProvider projectsProvider;
        private readonly ILicenseFeatureStateProvider licenseFeatureStateProvider;
        private readonly IActiveConnectionProvider connectionProvider;
        private bool isExpandedSharingSettings;
        /// <summary>
        /// Set only after a complete load, so a null result or an exception from the fetch leaves
        /// it false and the next expansion tries again.
        /// </summary>
        private bool isInitialized = false;

        public DefaultProjectAclViewModel(IProjectsProvider projectsProvider, ILicenseFeatureStateProvider licenseFeatureStateProvider, IActiveConnectionProvider connectionProvider)
        {
            this.projectsProvider = projectsProvider;
            this.licenseFeatureStateProvider = licenseFeatureStateProvider;
            this.connectionProvider = connectionProvider;
            
            DefaultShares = new ObservableCollectionEx<ShareProjectMemberViewModel>();
        }

        public bool IsExpandedSharingSettings
        {
            get => isExpandedSharingSettings;
            // Assigning this property hands InitializeSharingSettings to SetAndRunTask; later runs
            // return early once a load has completed.
            set => SetAndRunTask(ref isExpandedSharingSettings, value, InitializeSharingSettings);
        }

        public async Task InitializeSharingSettings()
        {
            if (isInitialized)
                return;

            // Cleared before fetching so a retry after an earlier unfinished attempt starts from
            // an empty list.
            DefaultShares.Clear();

            var serverAcl = await projectsProvider.GetDefaultProjectAclAsync();
            if (serverAcl == null)
                return;

            // Example: entries with priorities 2, 1, 1 come out as the two priority-1 entries
            // first, the older LastModifiedAt before the newer, then the priority-2 entry.
            var defaultAcl = serverAcl
                .OrderBy(i => i.Priority)
                .ThenBy(i => i.LastModifiedAt);

            foreach (var defaultShareUser in defaultAcl)
            {
                var defaultUser = new ShareProjectMemberViewModel(defaultShareUser, connectionProvider, true, false);
                DefaultShares.Add(defaultUser);
            }

            //organization access is always first
            if (licenseFeatureStateProvider.GetShareToOrganizationFeatureState() != FeatureState.Unavailable
                && connectionProvider.IsShareToOrganizationSupport)
            {
                // Inserted at index 0 after the loop so it stays ahead of the sorted server
                // entries.
                var defaultUser = new ShareProjectMemberViewModel(ProjectShareItem.GetOrganizationShareItem(connectionProvider.AccountOrganizationName), connectionProvider, true, false);
                DefaultShares.Insert(0, defaultUser);
            }
            isInitialized = true;
        }

        public ObservableCollectionEx<ShareProjectMemberViewModel> DefaultShares { get; }
    }


    public class SearchProgressShareMembersViewModel : NotifyPropertyChangedBase
        {
            private static SearchProgressShareMembersViewModel progressItem;

            public static SearchProgressShareMembersViewModel ProgressItem
                => progressItem ?? (progressItem = new SearchProgressShareMembersViewModel());
        }
}
