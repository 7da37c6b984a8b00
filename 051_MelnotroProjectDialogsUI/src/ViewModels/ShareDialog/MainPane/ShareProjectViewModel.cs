/*
 * Runs the share pane for a project. DoInitializeAsync takes the ShareProjectModel passed in and,
 * for a project on the server, loads its current shares into ProjectShares. The user adds members
 * into NewMembers and changes access on the listed shares, and any such change recomputes the
 * share action status sent to the base class. Share collects new, changed and removed shares,
 * sends them in one ShareProjectAsync call, and on success clears the input and reloads the
 * shares. Service faults are shown in the pane through IsError and ErrorMessage.
 */
namespace Melnotro.ProjectDialogs.UI.ViewModels.ShareDialog.MainPane
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.ServiceModel;
    using System.Threading;
    using System.Threading.Tasks;
    using Autofac;
    using Melnotro.Controls.Wpf;
    using Melnotro.ProjectDialogs.Interfaces;
    using Melnotro.ProjectDialogs.Interfaces.Dto;
    using Melnotro.ProjectDialogs.UI.ViewModels.Common.ProjectSharing;
    using Melnotro.ProjectDialogs.UI.ViewModels.ShareDialog.Enums;
    using Melnotro.Sdk.DxpAppServer;
    using Melnotro.Sdk.DxpAppServer.Projects;

    /// <summary>
    /// Shares a project of the connected server: lists who it is shared with, lets the user
    /// change or remove their access, and adds the members typed in with view or edit access.
    /// </summary>
    public class ShareProjectViewModel : ShareBaseViewModel
    {
        private readonly IMessageBoxService messageBoxService;
        private readonly ILifetimeScope scope;
        /// <summary>
        /// New members get view access unless the user picks edit.
        /// </summary>
        private ShareAction shareAction = ShareAction.GrantView;
        private string note;
        private bool isLoadingShares;
        private bool isSharingProgress;

        public ShareProjectViewModel(IActiveConnectionProvider connectionProvider, IMainDialogService dialogService, IProjectService projectService,
                                     IProjectsProvider projectsProvider, IShareMembersProvider shareMembersProvider, IMessageBoxService messageBoxService,
                                     IVersionControlProvider versionControlProvider, ITaskDialogProvider taskDialogProvider,
                                     ILicenseFeatureStateProvider licenseFeatureStateProvider, ILifetimeScope scope)
            : base(connectionProvider, dialogService, projectService, projectsProvider)
        {
            this.messageBoxService = messageBoxService;
            this.scope = scope;
            // Adding or removing a new member recomputes whether the share action is enabled.
            NewMembers.CollectionChanged += (s, e) => RaiseShareStatus();
        }

        /// <summary>
        /// A project without a server GUID is only on this computer and can't be shared yet.
        /// </summary>
        public ProjectState ProjectState => string.IsNullOrEmpty(Model?.ServerGuid) ? ProjectState.Local : ProjectState.Server;

        /// <summary>
        /// The members to add: a ShareMemberViewModel picked from the suggestions, or the e-mail
        /// address typed as a string.
        /// </summary>
        public ObservableCollection<object> NewMembers { get; } = new ObservableCollection<object>();

        public ObservableCollectionEx<ShareMemberViewModel> SuggestionShareMembers { get; } = new ObservableCollectionEx<ShareMemberViewModel>();

        public ObservableCollectionEx<ShareProjectMemberViewModel> ProjectShares { get; } = new ObservableCollectionEx<ShareProjectMemberViewModel>();

        public ShareAction ShareAction
        {
            get => shareAction;
            set => Set(ref shareAction, value);
        }

        public string Note
        {
            get => note;
            set => Set(ref note, value);
        }

        public bool IsLoadingShares
        {
            get => isLoadingShares;
            set => Set(ref isLoadingShares, value);
        }

        public bool IsSharingProgress
        {
            get => isSharingProgress;
            set => Set(ref isSharingProgress, value);
        }

        public virtual async Task Share(string actionName)
        {
            var newMemberItems = new List<ProjectShareItem>();
            // When any typed address is invalid, no new members are sent at all, but changed and
            // removed shares still are.
            if (HasNewMembers() && IsValidNewMembers())
            {
                var canEdit = ShareAction == ShareAction.GrantEdit;
                newMemberItems.AddRange(NewMembers.OfType<ShareMemberViewModel>().Select(m => CreateNewProjectShare(m.Member, canEdit)));
                // A typed address becomes a user member with a null id and the text as its
                // UserName.
                newMemberItems.AddRange(NewMembers.OfType<string>()
                    .Select(m => CreateNewProjectShare(new ShareMember(null, ShareProjectMemberType.User, false) { UserName = m }, canEdit)));
            }

            // Only rows whose access changed are sent, split by whether the new access is removal.
            var changed = ProjectShares.Where(p => p.IsAccessChanged && p.Access != ShareAction.Remove).Select(p => p.ShareItem).ToArray();
            var removed = ProjectShares.Where(p => p.IsAccessChanged && p.Access == ShareAction.Remove).Select(p => p.ShareItem).ToArray();
            // With nothing to send, the method returns before any progress state is touched.
            if (!newMemberItems.Any() && !changed.Any() && !removed.Any())
                return;

            try
            {
                BeginSharing();
                await ProjectsProvider.ShareProjectAsync(Model.ServerGuid, Note, newMemberItems.ToArray(), changed, removed);
                // SuccessSharing is async void and is not awaited, so Share can finish before the
                // shares are reloaded.
                SuccessSharing(actionName);
            }
            catch (FaultException ex)
            {
                // A fault's message is shown in the pane and the method goes on to its remaining
                // steps.
                if (IsClientException(ex, out var message))
                    ShowClientError(message);
                else
                    throw;
            }
            finally
            {
                // Cleared on success and failure alike, so the progress flag never stays set.
                IsSharingProgress = false;
            }
            // Reached only when no exception escaped.
            SuggestionShareMembers.Clear();
        }

        protected virtual async Task LoadingProjectShares()
        {
            IsLoadingShares = true;
            try
            {
                // Needs Model to be set; it passes the project's server GUID, the creator's GUID
                // and whether the connection supports sharing to organizations.
                var shares = await ProjectsProvider.GetProjectSharesAsync(Model.ServerGuid, Model.CreatedByGuid, ConnectionProvider.IsShareToOrganizationSupport);
                UpdateProjectShares(shares, false);
            }
            finally
            {
                IsLoadingShares = false;
            }
        }

        /// <summary>
        /// Owners first, then everyone in the team, groups and the other users; the current user
        /// may change others' access when the user can edit the project.
        /// </summary>
        protected void UpdateProjectShares(IEnumerable<ProjectShareItem> shares, bool isWipShare)
        {
            var items = shares.OrderBy(s => s.Priority).ToList();
            // For example, if the current user's own entry has View access, every row is built
            // with currentUserCanEdit false.
            var currentUserCanEdit = items.Any(s => s.Member.IsYou && (s.AccessRight == AccessRights.Edit || s.AccessRight == AccessRights.Owner));
            ProjectShares.ReplaceAllSuppressChangeEvents(items.Select(s => new ShareProjectMemberViewModel(s, ConnectionProvider, currentUserCanEdit, isWipShare)));
            // The handlers are attached to the new row view models after the replace, so each
            // access change recomputes the share status.
            foreach (var share in ProjectShares)
                share.OnAccessChanged += (s, e) => RaiseShareStatus();
        }

        protected ProjectShareItem CreateNewProjectShare(ShareMember member, bool canEdit)
        {
            var accessRight = canEdit ? AccessRights.Edit : AccessRights.View;
            // The ACL grants the member's id view or edit rights on this project, with the trustee
            // typed as a user.
            var acl = new ACLObject
            {
                ObjectGUID = Model.ServerGuid,
                ObjectType = "Project",
                TrusteeGUID = member.Id,
                TrusteeType = (int)UserType.User,
                AccessRights = (int)accessRight
            };
            // CanEdit mirrors the chosen right, so a View share has it false.
            return new ProjectShareItem(acl) { Member = member, AccessRight = accessRight, CanEdit = canEdit };
        }

        protected bool HasNewMembers() => NewMembers.Any();

        /// <summary>
        /// A typed address must be a whole e-mail address.
        /// </summary>
        protected bool IsValidNewMembers() => NewMembers.OfType<string>().All(IsValidEmail);

        protected void BeginSharing()
        {
            IsSharingProgress = true;
            // A previous error is cleared before the new attempt.
            IsError = false;
            RaiseShareActionStatus(ShareActionStatusArg.UpdateStateShareAction(true, false, false));
        }

        /// <summary>
        /// The shares are read again, so the list shows what the server now holds.
        /// </summary>
        protected async void SuccessSharing(string actionName)
        {
            NewMembers.Clear();
            Note = string.Empty;
            await LoadingProjectShares();
            RaiseShareStatus();
        }

        protected bool IsClientException(Exception ex, out string message)
        {
            message = ex.Message;
            // The message is taken from any exception, but only a FaultException counts as a
            // client error.
            return ex is FaultException;
        }

        protected void ShowClientError(string message)
        {
            IsError = true;
            ErrorMessage = message;
        }

        /// <summary>
        /// A failure after the user signed out of the portal is shown as such instead of being
        /// thrown on.
        /// </summary>
        protected bool HandlePortalLogoutError(Exception ex)
        {
            // While the user is still logged in, the error is left to the caller.
            if (ConnectionProvider.LoggedIn)
                return false;
            ShowClientError(ex.Message);
            return true;
        }

        protected override void ShowAdvancedSharingSettings()
        {
            // The dialog is resolved from the lifetime scope on each call.
            var dialog = scope.Resolve<AdvancedSharingSettingsDialog>();
            dialog.Initialize(Model.SharingControl, ShareCategoryType.Project);
            if (dialog.ShowDialog() == true)
            {
                Model.SharingControl = dialog.GetResult();
                // The new settings are kept in Model at once, and the server update runs without
                // being awaited.
                AsyncTaskRunner.RunAsync(() => ProjectsProvider.UpdateSharingControlAsync(Model.ServerGuid, Model.SharingControl));
            }
        }

        protected override async Task DoInitializeAsync(CancellationToken cancellationToken, object parameters)
        {
            // parameters must be a ShareProjectModel; any other type throws InvalidCastException.
            Model = (ShareProjectModel)parameters;
            // A local project has no server GUID to load shares for, so the list stays as it is.
            if (ProjectState == ProjectState.Server)
                await LoadingProjectShares();
            RaiseShareStatus();
        }

        protected override Task DoResetStateAsync(CancellationToken cancellationToken)
        {
            NewMembers.Clear();
            // The rows stay in the list; each one's ResetAccessChanges is called.
            foreach (var share in ProjectShares)
                share.ResetAccessChanges();
            return Task.FromResult(true);
        }

        private void RaiseShareStatus()
        {
            var hasChanges = HasNewMembers() || ProjectShares.Any(p => p.IsAccessChanged);
            // The share action is available only for a server project with pending changes while
            // no sharing is in progress.
            RaiseShareActionStatus(ShareActionStatusArg.CreateShareAction(ProjectState == ProjectState.Server, hasChanges && !IsSharingProgress, true));
        }
    }
}
