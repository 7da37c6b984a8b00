/*
 * Drives the share pane for a project that another user shared with the current one. The project's
 * subject and tenant IDs are looked up through the sharing service by matching the server GUID in
 * the shared-with-me list, and they are stored on Model. Loading shares uses those IDs to read the
 * subject's shares and turn them into share items. Share groups the pending additions, access
 * changes and removals, gets a token and the PROJECTS service URL for the tenant, and sends all
 * three lists in one call. State for such projects depends only on whether the user is logged in.
 */
namespace Melnotro.ProjectDialogs.UI.ViewModels.ShareDialog.MainPane
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.ServiceModel;
    using System.ServiceModel.Channels;
    using System.Threading.Tasks;
    using Melnotro.ProjectDialogs.Interfaces;
    using Melnotro.ProjectDialogs.UI.ViewModels.Common.ProjectSharing;
    using Sdk.DxpAppServer;
    using Sdk.DxpAppServer.SharingServiceProxy;
    using Interfaces.Dto;
    using Autofac;

    public class ShareSharedWithMeProjectViewModel : ShareProjectViewModel
    {
        /// <summary>
        /// Kept here as well as in the base class, because Share needs it for the WIP share call.
        /// </summary>
        private readonly IProjectsProvider projectProvider;
        /// <summary>
        /// Supplies the access token and the PROJECTS service URL for the project's tenant.
        /// </summary>
        private readonly IShareManagerProvider shareManagerProvider;

        public ShareSharedWithMeProjectViewModel(IActiveConnectionProvider connectionProvider, IMainDialogService dialogService, IProjectService projectService,
                                                 IProjectsProvider projectProvider, IShareMembersProvider shareMembersProvider, IShareManagerProvider shareManagerProvider,
                                                 IMessageBoxService messageBoxService, IVersionControlProvider versionControlProvider, 
                                                 ITaskDialogProvider taskDialogProvider, ILicenseFeatureStateProvider licenseFeatureStateProvider, ILifetimeScope scope)
            : base(connectionProvider, dialogService, projectService, projectProvider, shareMembersProvider, messageBoxService, versionControlProvider, 
                   taskDialogProvider, licenseFeatureStateProvider, scope)
        {
            this.projectProvider = projectProvider;
            this.shareManagerProvider = shareManagerProvider;
        }

        /// <summary>
        /// For shared-with-me projects, workspace matching is skipped: a logged-in user is
        /// Connected and anyone else is NoLoggedIn. Other projects fall back to the base rules.
        /// </summary>
        public override Common.Melnotro365State State
        {
            get
            {
                if (Model.IsSharedWithMe)
                {
                    return !ConnectionProvider.LoggedIn ? Common.Melnotro365State.NoLoggedIn : Common.Melnotro365State.Connected;
                }

                return base.State;
            }
        }

        protected override async Task LoadingProjectShares()
        {
            // The finally block clears this flag, so the busy state ends even when loading fails
            // or the exception is rethrown.
            IsLoadingShares = true;
            try
            {
                var projectShares = new List<ProjectShareItem>();
                var sharingServiceClient = new SharingServiceClientRest(ConnectionProvider.GetSharingServiceUrl(), "1.0");
                // Sets Model.SubjectID and Model.TennantID before the next two calls read
                // SubjectID. If the project is not in the shared-with-me list, the IDs keep their
                // earlier values.
                await LoadSharedProjectInfo(client: sharingServiceClient);
                var subject = await sharingServiceClient.GetSubject(globalSessionID: ConnectionProvider.GlobalSessionId, sid: Model.SubjectID);

                // Each subject share returned by the service becomes a ProjectShareItem through
                // CreateProjectShareItem.
                projectShares = (await sharingServiceClient.GetSubjectShares(globalSessionID: ConnectionProvider.GlobalSessionId,
                                                                             subjectID: Model.SubjectID))
                                            .Select(i => CreateProjectShareItem(i)).ToList();

                // Keeps only user-type members. A trustee whose first, last and user names are all
                // empty was typed as Group in CreateProjectShareItem, so it is dropped here.
                projectShares = projectShares.Where(s => s.Member.MemberType == ShareProjectMemberType.User).ToList();

                UpdateProjectShares(projectShares, true);
            }
            catch (Exception ex)
            {
                string message;
                // Client errors are shown as a message. Other errors go to HandlePortalLogoutError
                // and are rethrown only when it returns false.
                if (IsClientException(ex, out message))
                {
                    ShowClientError(message);
                }
                else
                {
                    if (!HandlePortalLogoutError(ex))
                    {
                        throw;
                    }
                }
            }
            finally
            {
                IsLoadingShares = false;
            }          
        }

        /// <summary>
        /// Maps one subject share to a share item. An Owner access right becomes Owner, and any
        /// other access right is set to Edit.
        /// </summary>
        private ProjectShareItem CreateProjectShareItem(DTOSubjectShare shareSubject)
        {
            var isOwner = shareSubject.AccessRight == AccessRight.Owner;
            // A trustee with only a GUID and no names becomes a Group-type member. IsExternalUser
            // below looks at the user name alone, so the two flags can differ.
            var isExternalUser = string.IsNullOrEmpty(shareSubject.TrusteeFirstName) && string.IsNullOrEmpty(shareSubject.TrusteeLastName) &&
                                 string.IsNullOrEmpty(shareSubject.TrusteeUserName);

            // IsYou compares the trustee GUID with the portal operator GUID, ignoring case.
            // IsOwner comes from the share Type, while the owner flag passed to
            // CreateNewProjectShare comes from AccessRight.
            var member = new ShareMember(shareSubject.TrusteeGuid, isExternalUser ? ShareProjectMemberType.Group : ShareProjectMemberType.User, false)
                {
                    FirstName = shareSubject.TrusteeFirstName,
                    LastName = shareSubject.TrusteeLastName,
                    UserName = shareSubject.TrusteeUserName,
                    IsYou = string.Equals(DXP.GlobalVars.Portal.OperatorGUID(), shareSubject.TrusteeGuid, StringComparison.OrdinalIgnoreCase),
                    IsExternalUser = string.IsNullOrEmpty(shareSubject.TrusteeUserName),
                    ProfilePictureName = shareSubject.TrusteeUserPic,
                    UseGlobalIds = true,
                    IsOwner = shareSubject.Type == SubjectShareType.Owner
                };

            var shareModel = CreateNewProjectShare(member, isOwner);
            shareModel.AccessRight = isOwner ? AccessRights.Owner : AccessRights.Edit;

            return shareModel;
        }

        /// <summary>
        /// Collects three lists (members to add, members whose access changed, members to remove)
        /// and sends them to the project service together. When all three lists are empty, no
        /// sharing call is made.
        /// </summary>
        public override async Task Share(string actionName)
        {
            var newMemberItems = new List<ProjectShareItem>();
            var changedMembers = new List<ProjectShareItem>();
            var removedMembers = new List<ProjectShareItem>();

            try
            {
                // New members are added only when there are some and they pass validation.
                // Non-group member view models come first, then plain strings as users with a null
                // GUID and the string as user name, then groups. Each gets edit rights only when
                // ShareAction is GrantEdit.
                if (HasNewMembers() && IsValidNewMembers())
                {
                    newMemberItems.AddRange(NewMembers.OfType<ShareMemberViewModel>()
                                                      .Where(m => !m.IsGroup)
                                                      .Select(m => CreateNewProjectShare(m.Member, ShareAction == Common.ProjectSharing.ShareAction.GrantEdit)));

                    newMemberItems.AddRange(NewMembers.OfType<string>()
                                                      .Select(m => CreateNewProjectShare(new ShareMember(null, ShareProjectMemberType.User, false) { UserName = m }, 
                                                                                         ShareAction == Common.ProjectSharing.ShareAction.GrantEdit)));

                    // Group members are left out of the first selection, so groups are
                    // added to the list here.
                    var groupMembers = NewMembers.OfType<ShareMemberViewModel>().Where(u => u.IsGroup).ToList();
                    if (groupMembers.Any())
                    {
                        newMemberItems.AddRange(groupMembers.Select(m => CreateNewProjectShare(m.Member, ShareAction == Common.ProjectSharing.ShareAction.GrantEdit)));
                    }
                }

                // Existing shares whose access changed are sorted: a Remove action goes to the
                // removal list, and any other change goes to the changed list.
                foreach (var projectShareModel in ProjectShares.Where(p => p.IsAccessChanged))
                {
                    if (projectShareModel.Access == Common.ProjectSharing.ShareAction.Remove)
                    {
                        removedMembers.Add(projectShareModel.ShareItem);
                    }
                    else
                    {
                        changedMembers.Add(projectShareModel.ShareItem);
                    }
                }

                if (newMemberItems.Any() || changedMembers.Any() || removedMembers.Any())
                {
                    BeginSharing();
                    // Asks for an Owner-level token if any new item carries Owner ACL rights or
                    // any changed member is set to Owner. Otherwise it asks for an Edit-level
                    // token.
                    int tokenAccessLevel = newMemberItems?.Any(m => m.Acl.AccessRights == (int)AccessRights.Owner) == true ||
                                           changedMembers.Any(m => m.AccessRight == AccessRights.Owner) ? (int)AccessRights.Owner : (int)AccessRights.Edit;

                    // The IDs can be missing if shares were never loaded, so they are resolved
                    // again before the token request needs them.
                    if (Model.SubjectID == null || Model.TennantID == null)
                    {
                        var sharingServiceClient = new SharingServiceClientRest(ConnectionProvider.GetSharingServiceUrl(), "1.0");
                        await LoadSharedProjectInfo(client: sharingServiceClient);
                    }

                    var token = await shareManagerProvider.GetTokenByAccessLevelAsync(tenantID: Model.TennantID, subjectID: Model.SubjectID,
                                                                                      accessLevel: tokenAccessLevel);

                    var serviceUrl = await shareManagerProvider.GetServiceURLAsync(tenantID: Model.TennantID, serviceName: "PROJECTS");

                    await projectProvider.WIPShareProjectAsync(serviceURL: serviceUrl, token: token, serverProjectID: Model.ServerGuid, note: Note, shareItem: newMemberItems.ToArray(),
                                                                      changeItem: changedMembers.ToArray(), removeItem: removedMembers.ToArray());
                    SuccessSharing(actionName);
                }

                SuggestionShareMembers.Clear();
            }
            catch (FaultException ex)
            {
                string message;
                if (IsClientException(ex, out message))
                {
                    ShowClientError(message);
                }
                else
                {
                    throw;
                }
            }
            finally
            {
                IsSharingProgress = false;
            }

            SuggestionShareMembers.Clear();
        }

        /// <summary>
        /// Finds the first shared-with-me project whose OriginalId matches ServerGuid, ignoring
        /// case. It copies that entry's Id into SubjectID and its SourceId into TennantID. It
        /// returns false without changing Model when there is no match.
        /// </summary>
        private async Task<bool> LoadSharedProjectInfo(SharingServiceClientRest client)
        {
            var project = (await client.GetSharedWithMe(globalSessionID: ConnectionProvider.GlobalSessionId, searchTerm: null, pageNumber: 0, pageSize: 0, objectType: "Project"))
                                       .FirstOrDefault(i => string.Equals(i.OriginalId, Model.ServerGuid, StringComparison.OrdinalIgnoreCase));
            if (project == null)
            {
                return false;
            }
            Model.SubjectID = project.Id;
            Model.TennantID = project.SourceId;

            return true;
        }
    }
}
