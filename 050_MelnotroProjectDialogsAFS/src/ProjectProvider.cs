/*
 * Lists, finds and converts projects for the project dialogs, checks proposed new projects, and
 * reads and changes who a project is shared with. Each operation asks the injected providers for a
 * fresh client. Synchronous client calls run through Task.Run, and asynchronous ones are awaited
 * directly. Reading shares turns ACL records into ProjectShareItem entries, then fills in their
 * members in place with details from the workspace and global identity services. Writing shares
 * applies removals, then changes, then additions, and sends tenant members through ACL calls and
 * other members through invite and revoke calls that carry the global session id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Melnotro.Dxp.Classes;
using Melnotro.ProjectDialogs.AFS.Clients;
using Melnotro.ProjectDialogs.AFS.Utils;
using Melnotro.ProjectDialogs.Interfaces;
using Melnotro.ProjectDialogs.Interfaces.Dto;
using Melnotro.ProjectDialogs.Interfaces.Enums;
using Constants = Melnotro.Sdk.DxpAppServer.Common.Constants;
using ACLObject = Melnotro.Sdk.DxpAppServer.Projects.ACLObject;
using Project = Melnotro.ProjectDialogs.Interfaces.Dto.Project;
using SdkProject = Melnotro.Sdk.DxpAppServer.Projects.Project;
using ProjectsClient = Melnotro.Sdk.DxpAppServer.ProjectsClient;
using ProjectsClientSM = Melnotro.Sdk.DxpAppServer.ProjectsClientSM;
using AccessRight = Melnotro.Sdk.DxpAppServer.ProjectsProxy.AccessRight;
using AccessRights = Melnotro.Sdk.DxpAppServer.AccessRights;
using AclTrusteeType = Melnotro.Sdk.DxpAppServer.ProjectsProxy.AclTrusteeType;
using AddProjectValidationResponse = Melnotro.Sdk.DxpAppServer.ProjectsProxy.AddProjectValidationResponse;
using DefaultAcl = Melnotro.Sdk.DxpAppServer.ProjectsProxy.DefaultAcl;
using DefaultAclHolder = Melnotro.Sdk.DxpAppServer.ProjectsProxy.DefaultAclHolder;
using IDS_User = Melnotro.Sdk.DxpAppServer.IDSServiceProxy.IDS_User;
using IDSAssets = Melnotro.Sdk.DxpAppServer.IDSAssets;
using IDSParameter = Melnotro.Sdk.DxpAppServer.IDSParameter;
using IDSParameterList = Melnotro.Sdk.DxpAppServer.IDSParameterList;
using IDSUser = Melnotro.Sdk.DxpAppServer.IDSUser;
using ManagedProjectParameter = Melnotro.ProjectDialogs.Interfaces.Dto.ManagedProjectParameter;
using PJS_PROJECTPARAMETER = Melnotro.Sdk.DxpAppServer.ProjectsProxy.PJS_PROJECTPARAMETER;
using ProjectExt = Melnotro.Sdk.DxpAppServer.ProjectsProxy.ProjectExt;
using ProjectsSearchParams = Melnotro.Sdk.DxpAppServer.ProjectsProxy.ProjectsSearchParams;
using ProjectValidationParameter = Melnotro.Sdk.DxpAppServer.ProjectsProxy.ProjectValidationParameter;
using RevokedShare = Melnotro.Sdk.DxpAppServer.ProjectsProxy.RevokedShare;
using ShareMember = Melnotro.ProjectDialogs.Interfaces.Dto.ShareMember;
using TACLTrusteeType = Melnotro.Sdk.DxpAppServer.SecurityServiceProxy.TACLTrusteeType;
using UserShare = Melnotro.Sdk.DxpAppServer.ProjectsProxy.UserShare;
using VaultClientSM = Melnotro.Sdk.DxpAppServer.VaultClientSM;
using VaultItem = Melnotro.Sdk.DxpAppServer.VaultItem;
using VaultItemList = Melnotro.Sdk.DxpAppServer.VaultItemList;
using VaultServiceProxy = Melnotro.Sdk.DxpAppServer.VaultServiceProxy;

namespace Melnotro.ProjectDialogs.AFS
{
    /// <summary>
    /// Holds no project data between calls: the only state is the injected services in readonly
    /// fields, and every operation fetches its clients when it runs.
    /// </summary>
    internal class ProjectProvider : IProjectsProvider
    {
        #region Services

        /// <summary>
        /// Workspace identity service, queried for tenant users and groups when share members are
        /// filled in.
        /// </summary>
        private readonly IdsClientWorkspaceProvider idsClientWorkspace;
        /// <summary>
        /// Global identity service, queried for external users and for members that carry a global
        /// id.
        /// </summary>
        private readonly IdsClientGlobalProvider idsClientGlobalProvider;
        /// <summary>
        /// Source of the project-service client, called at the start of nearly every operation.
        /// </summary>
        private readonly ProjectsClientProvider clientProvider;
        /// <summary>
        /// Source of the vault client, used only to list project items by folder.
        /// </summary>
        private readonly VaultClientProvider vaultClientProvider;
        /// <summary>
        /// Turns the PROJECTTYPE value into the Type enum during every project conversion.
        /// </summary>
        private readonly Interfaces.Mappers.IProjectTypeMapper projectTypeMapper;
        /// <summary>
        /// Supplies the feature flags checked here (IsWipSharingSupport, IsAdvancedSharingSupport),
        /// the global session id for invite and revoke calls, and the current user guid.
        /// </summary>
        private readonly IActiveConnectionProvider connectionProvider;
        private readonly ISessionProvider sessionProvider;
        private readonly IShareManagerProvider shareManager;

        public ProjectProvider(
            IdsClientWorkspaceProvider idsClientWorkspace,
            IdsClientGlobalProvider idsClientGlobalProvider,
            ProjectsClientProvider clientProvider,
            VaultClientProvider vaultClientProvider,
            Interfaces.Mappers.IProjectTypeMapper projectTypeMapper,
            IActiveConnectionProvider connectionProvider,
            ISessionProvider sessionProvider,
            IShareManagerProvider shareManager)
        {
            this.idsClientWorkspace = idsClientWorkspace;
            this.idsClientGlobalProvider = idsClientGlobalProvider;
            this.clientProvider = clientProvider;
            this.vaultClientProvider = vaultClientProvider;
            this.projectTypeMapper = projectTypeMapper;
            this.connectionProvider = connectionProvider;
            this.sessionProvider = sessionProvider;
            this.shareManager = shareManager;
        }
        #endregion

        #region Find projects methods

        /// <summary>
        /// The client is fetched on the calling thread and captured by the background work, where
        /// DoFindProjects runs synchronously on the thread pool.
        /// </summary>
        public Task<FindProjectsResult> FindProjectsAsync(FindProjectsArgs args)
        {
            ProjectsClientSM client = clientProvider.GetClient();
            return Task.Run(() =>
            {
                return DoFindProjects(client, args);
            });
        }

        /// <summary>
        /// This method is not async, so the null check below throws straight to the caller before
        /// any task exists.
        /// </summary>
        public Task<List<Project>> GetProjectsInFolderAsync(string folderGuid)
        {
            if (folderGuid == null)
            {
                throw new ArgumentNullException(nameof(folderGuid));
            }

            ProjectsClientSM client = clientProvider.GetClient();
            VaultClientSM vaultClient = vaultClientProvider.GetClient();

            return Task.Run(() =>
            {
                return GetProjectsInFolder(client, vaultClient, folderGuid);
            });
        }

        /// <summary>
        /// This method is async, so the ArgumentNullException below is not thrown at the call; it
        /// is stored in the returned task and surfaces when the task is awaited.
        /// </summary>
        public async Task<List<Project>> GetProjectsInFoldersAsync(IEnumerable<string> folderGuids)
        {
            if (folderGuids == null)
            {
                throw new ArgumentNullException(nameof(folderGuids));
            }

            ProjectsClientSM client = clientProvider.GetClient();
            VaultClientSM vaultClient = vaultClientProvider.GetClient();

            return await Task.Run(() =>
            {
                return GetProjectsInFolders(client, vaultClient, folderGuids);
            });
        }

        /// <summary>
        /// Runs synchronously and maps each raw parameter through the PJS_PROJECTPARAMETER overload
        /// of ConvertToDto.
        /// </summary>
        public ManagedProjectParameter[] GetProjectParameters(string projectGuid)
        {
            var clientProj = clientProvider.GetClient();
            return clientProj.GetProjectParameters(projectGuid).Select(ConvertToDto).ToArray();
        }

        #endregion
        
        #region IProjectProvider extension methods

        /// <summary>
        /// Builds the share list in two passes. The first pass creates one item per ACL and
        /// external ACL entry. The second pass fills in member details through identity lookups
        /// that change those same items in place. For example, one internal user, one group and one
        /// external user produce three items: the user is looked up in the workspace, the group by
        /// group id, and the external user globally.
        /// </summary>
        public async Task<List<ProjectShareItem>> GetProjectSharesAsync(string projectGuid, string createdByGuid, bool includeOrganization)
        {
            ProjectsClientSM clientProj = clientProvider.GetClient();

            // includeOrganization is passed straight to the ACL request, so it decides whether
            // organization-level entries can appear in Acl.
            Sdk.DxpAppServer.ProjectShareData projectShareData = await clientProj.GetAclAsync(projectGuid, includeOrganization);
            var shares = new List<ProjectShareItem>();
            List<string> listOfUserGuids = new List<string>();
            List<string> listOfGroupGuids = new List<string>();
            List<string> listOfExternalUserGuids = new List<string>();

            ///users
            if (projectShareData.Acl != null && projectShareData.Acl.Any())
            {
                // Internal entries are created with isExternalUser false. Only User and Group ids
                // are collected for lookup, so Everyone and TeamSpace items keep the names they
                // were created with.
                foreach (ACLObject acl in projectShareData.Acl)
                {
                    ProjectShareItem projectShareItem = CreateShareItem(acl, false, createdByGuid);
                    shares.Add(projectShareItem);
                    if (projectShareItem.Member.MemberType == ShareProjectMemberType.User)
                        listOfUserGuids.Add(projectShareItem.Member.Id);
                    if (projectShareItem.Member.MemberType == ShareProjectMemberType.Group)
                        listOfGroupGuids.Add(projectShareItem.Member.Id);
                }
            }

            if (projectShareData.ExternalAcl != null && projectShareData.ExternalAcl.Any())
            {
                // Every external entry is marked external, and its id goes to the global lookup
                // whatever its trustee type.
                foreach (ACLObject acl in projectShareData.ExternalAcl)
                {
                    ProjectShareItem projectShareItem = CreateShareItem(acl, true, createdByGuid);
                    shares.Add(projectShareItem);
                    listOfExternalUserGuids.Add(projectShareItem.Member.Id);
                }
            }

            //fills tenant users
            await FillOutUsers(listOfUserGuids.ToArray(), shares);

            //users from other tenants are filled out from global id
            var sharesOfMapUser = shares.Where(s => !string.IsNullOrEmpty(s.Member.GlobalId)).ToList();
            // GlobalId is set by FillOutShareUser during the workspace lookup, so this selection
            // only sees ids that lookup returned. These members are switched to global ids, and
            // their GlobalIds are added to the global query.
            sharesOfMapUser.ForEach(map => map.Member.UseGlobalIds = true);
            //adds global ids of mapped users to external user guids
            listOfExternalUserGuids.AddRange(sharesOfMapUser.Select(s => s.Member.GlobalId).ToList());

            // The group lookup and the external-user lookup run on the thread pool together, and
            // both write into items of the same shares list.
            Task groups = Task.Run(async () => await FillOutGroups(listOfGroupGuids.ToArray(), shares));
            Task externals = Task.Run(async () => await FillOutExternalUsers(listOfExternalUserGuids.ToArray(), 
                sharesOfMapUser, 
                shares));

            // Both lookups must finish before the list is returned; a failure in either one faults
            // this await.
            await Task.WhenAll(groups, externals);
             
            return shares;
        }

        /// <summary>
        /// Sends the proposed name (as Hrid), the vault folder path and the repository path to the
        /// server check. On failure it returns whatever replacement values the server suggests.
        /// </summary>
        public async Task<ValidationResultAddProject> ValidateAddProjectAsync(string projectName, string vaultFolder, 
            string repositoryGuid, string repositoryPath)
        {
            var clientProj = clientProvider.GetClient();

            var validationParams = new List<ProjectValidationParameter>
            {
                new ProjectValidationParameter
                {
                    Name = Sdk.DxpAppServer.Common.Constants.ProjectsConstants.Hrid,
                    Value = projectName
                },
                new ProjectValidationParameter
                {
                    Name = Sdk.DxpAppServer.Common.Constants.ProjectsConstants.VaultFolderPathParam,
                    Value = vaultFolder
                },
                new ProjectValidationParameter
                {
                    Name = Sdk.DxpAppServer.Common.Constants.ProjectsConstants.RepositoryPath,
                    Value = repositoryPath
                }
            };

            // RepositoryGuid is sent only when it is non-empty; the other three parameters are
            // always sent, even when they are null.
            if (!string.IsNullOrEmpty(repositoryGuid))
                validationParams.Add(new ProjectValidationParameter
                {
                    Name = Sdk.DxpAppServer.Common.Constants.ProjectsConstants.RepositoryGuid,
                    Value = repositoryGuid
                });

            AddProjectValidationResponse response = await clientProj.AddProjectValidationAsync(validationParams.ToArray());

            // On success the suggestion properties are left null.
            if (response.Body.AddProjectValidationResult)
            {
                return new ValidationResultAddProject
                {
                    ValidationResult = true
                };
            }

            // Each suggestion is looked up by parameter name in outParameters; a parameter the
            // server did not return gives null.
            return new ValidationResultAddProject
            {
                ValidationResult = false,
                SuggestionProjectName = GetSuggestionValueByParamName(response.Body.outParameters,
                Sdk.DxpAppServer.Common.Constants.ProjectsConstants.Hrid),
                SuggestionFolderPath = GetSuggestionValueByParamName(response.Body.outParameters,
                Sdk.DxpAppServer.Common.Constants.ProjectsConstants.VaultFolderPathParam),
                SuggestionRepositoryPath = GetSuggestionValueByParamName(response.Body.outParameters,
                Sdk.DxpAppServer.Common.Constants.ProjectsConstants.RepositoryPath)
            };
        }

        /// <summary>
        /// Removals are applied before changes, and changes before additions, each one awaited in
        /// turn. A null or empty array skips its step.
        /// </summary>
        public async Task ShareProjectAsync(string projectGuid, string note, ProjectShareItem[] newMembers, 
            ProjectShareItem[] changedMembers, ProjectShareItem[] removedMembers)
        {
            ProjectsClientSM clientProj = clientProvider.GetClient();
            if (removedMembers?.Any() == true)
                await RemoveSharesAsync(projectGuid, removedMembers, clientProj);

            if (changedMembers?.Any() == true)
                await ChangeSharesAsync(projectGuid, note, changedMembers, clientProj);

            if (newMembers?.Any() == true)
                await AddSharesAsync(projectGuid, note, newMembers, clientProj);
        }

        #endregion

        #region Private

        /// <summary>
        /// Tenant members are granted one by one with AddSharingAsync, using the rights and types
        /// stored on their Acl. Non-tenant users are invited only when WIP sharing is supported.
        /// Non-tenant members of any other type are not sent at all.
        /// </summary>
        private async Task AddSharesAsync(string projectGuid, string note, ProjectShareItem[] newMembers, ProjectsClientSM clientProj)
        {
            foreach (ProjectShareItem member in newMembers.Where(r => r.Member.IsTenantMember))
            {
                var acl = new ACLObject
                {
                    ObjectGUID = projectGuid,
                    AccessRights = member.Acl.AccessRights,
                    TrusteeGUID = member.Member.Id,
                    TrusteeType = member.Acl.TrusteeType,
                    ObjectType = member.Acl.ObjectType
                };
                await clientProj.AddSharingAsync(acl);
            }
            // Without WIP sharing support, non-tenant users in newMembers are ignored silently.
            if (connectionProvider.IsWipSharingSupport)
            {
                // Invitations are keyed by user name, with rights taken from CanEdit: true gives
                // AccessRights.Edit and false gives AccessRights.View.
                var userShares = newMembers.Where(r => !r.Member.IsTenantMember && r.Member.MemberType == ShareProjectMemberType.User).Select(m => new UserShare
                {
                    UserName = m.Member.UserName,
                    AccessRights = GetAccessRights(m.CanEdit)
                }).ToArray();
                if (userShares.Any())
                {
                    await clientProj.PublishProjectWithInviteExAsync(connectionProvider.GlobalSessionId,
                        projectGuid, userShares, note);
                }
            }
        }

        /// <summary>
        /// Handles three groups of changed members in turn: internal tenant members get a new ACL,
        /// external tenant members are re-invited, and an Everyone entry is revoked or
        /// re-published.
        /// </summary>
        private async Task ChangeSharesAsync(string projectGuid, string note, ProjectShareItem[] changedMembers, ProjectsClientSM clientProj)
        {
            // AccessRight null becomes 0 in the ACL sent for the member.
            foreach (ProjectShareItem member in changedMembers.Where(r => r.Member.IsTenantMember && !r.Member.IsExternalUser))
            {
                var acl = new ACLObject
                {
                    ObjectGUID = projectGuid,
                    AccessRights = (int)(member.AccessRight ?? 0),
                    TrusteeGUID = member.Member.Id,
                    TrusteeType = member.Acl.TrusteeType,
                    ObjectType = member.Acl.ObjectType
                };
                await clientProj.AddSharingAsync(acl);
            }
            // External members go through the invite call instead of an ACL update. This call does
            // not check IsWipSharingSupport.
            List<ProjectShareItem> externalMembers = changedMembers.Where(r => r.Member.IsTenantMember && r.Member.IsExternalUser).ToList();
            if (externalMembers.Any())
            {
                // The user name falls back to the email when the user name is empty, so a member
                // known only by email can still be invited.
                UserShare[] userShares = externalMembers.Select(u => new UserShare
                {
                    UserName = string.IsNullOrEmpty(u.Member.UserName) ? u.Member.Email : u.Member.UserName,
                    AccessRights = GetAccessRights(u.CanEdit)
                }).ToArray();

                if (userShares.Any())
                {
                    await clientProj.PublishProjectWithInviteExAsync(connectionProvider.GlobalSessionId,
                        projectGuid, userShares, note);
                }
            }

            // Only the first Everyone entry is considered. A null AccessRight revokes it, View
            // publishes it with an empty note, and any other value makes no call.
            ProjectShareItem everyoneShare = changedMembers.FirstOrDefault(member => member.Member.MemberType == ShareProjectMemberType.Everyone);
            if (everyoneShare != null)
            {
                if (everyoneShare.AccessRight is null)
                {
                    // The same literal trustee type is used for this revoke and for the publish
                    // below.
                    var revokedShares = new RevokedShare { TrusteeType = 3 };
                    await clientProj.WIPRevokeAccessExAsync(connectionProvider.GlobalSessionId, projectGuid,
                        new RevokedShare[] { revokedShares });
                }
                else
                {
                    if (everyoneShare.AccessRight == AccessRights.View)
                    {
                        var userShares = new UserShare { TrusteeType = 3 };
                        await clientProj.PublishProjectWithInviteExAsync(connectionProvider.GlobalSessionId,
                            projectGuid, new UserShare[] { userShares }, string.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// Non-external members are deleted using their original Acl values. External members are
        /// revoked by Acl.TrusteeGUID, and only when WIP sharing is supported.
        /// </summary>
        private async Task RemoveSharesAsync(string projectGuid, ProjectShareItem[] removedMembers, ProjectsClientSM clientProj)
        {
            foreach (ProjectShareItem member in removedMembers.Where(r => !r.Member.IsExternalUser))
            {
                var acl = new ACLObject
                {
                    ObjectGUID = projectGuid,
                    AccessRights = member.Acl.AccessRights,
                    TrusteeGUID = member.Member.Id,
                    TrusteeType = member.Acl.TrusteeType,
                    ObjectType = member.Acl.ObjectType
                };
                await clientProj.DeleteSharingAsync(acl);
            }
            if (connectionProvider.IsWipSharingSupport)
            {
                // Selects Acl.TrusteeGUID here, not Member.Id; the standalone WIP method below
                // revokes by Member.Id.
                var removeShares = removedMembers.Where(r => r.Member.IsExternalUser)?.Select(s => s.Acl.TrusteeGUID).ToArray();
                // No call is made when there are no external members to revoke.
                if (removeShares.Any())
                    await clientProj.WIPRevokeAccessAsync(connectionProvider.GlobalSessionId, projectGuid, removeShares);
            }
        }

        /// <summary>
        /// Builds its own client from the given URL and token rather than using the provider. It
        /// revokes every removed member by Member.Id, then grants the new and changed members in a
        /// single call, with no split by tenant or external status.
        /// </summary>
        public async Task WIPShareProjectAsync(string projectServiceUrl, string token, string projectGuid, string note,
            ProjectShareItem[] newMembers, ProjectShareItem[] changedMembers, ProjectShareItem[] removedMembers)
        {
            var clientProj = new ProjectsClientSM(projectServiceUrl) { SessionID = token };
            if (removedMembers?.Any() == true)
            {
                string[] removeShares = removedMembers.Select(s => s.Member.Id).ToArray();
                if (removeShares.Any())
                    await clientProj.WIPRevokeAccessAsync(connectionProvider.GlobalSessionId, projectGuid, removeShares);
            }

            // New and changed members are merged into one list, so a single grant call covers both
            // groups.
            var userShares = new List<UserShare>();
            userShares.AddRange(GetUserShares(newMembers));
            userShares.AddRange(GetUserShares(changedMembers));
            if (userShares.Any())
            {
                 await clientProj.WIPGrantAccessWithInviteAsync(connectionProvider.GlobalSessionId,
                    projectGuid, userShares.ToArray(), note);
            }
        }

        /// <summary>
        /// A null sequence gives an empty list. Otherwise the result is a lazy projection that
        /// reads each member when the caller enumerates it.
        /// </summary>
        private IEnumerable<UserShare> GetUserShares(IEnumerable<ProjectShareItem> shareItems)
        {
            if (shareItems == null)
                return new List<UserShare>();

            return shareItems.Select(u => new UserShare
            {
                UserName = string.IsNullOrEmpty(u.Member.UserName) ? u.Member.Email : u.Member.UserName,
                UserGuid = u.Member.Id,
                AccessRights = GetAccessRights(u.CanEdit)
            });
        }

        /// <summary>
        /// Reduces the two-state edit flag to the server's rights value: true gives Edit and false
        /// gives View.
        /// </summary>
        private int GetAccessRights(bool canEdit)
        {
            return canEdit ? (int)AccessRights.Edit : (int)AccessRights.View;
        }

        /// <summary>
        /// A null or empty id list skips the service call. No map list is passed, so users are
        /// matched only by Member.Id.
        /// </summary>
        private async Task FillOutUsers(string[] userGuids, List<ProjectShareItem> shareItems)
        {
            if (userGuids != null && userGuids.Any())
            {
                var users = await idsClientWorkspace.QueryUserByGuids(userGuids);
                FillOutShareUser(users, null, shareItems);
            }
        }

        /// <summary>
        /// A null or empty id list skips the service call. Otherwise the group assets returned are
        /// matched back to share items by group id.
        /// </summary>
        private async Task FillOutGroups(string[] groupGuids, List<ProjectShareItem> shareItems)
        {
            if (groupGuids != null && groupGuids.Any())
            {
                var groups = await idsClientWorkspace.QueryGroupByGuids(groupGuids);
                FillOutShareGroups(groupGuids, shareItems, groups);
            }
        }
        
        /// <summary>
        /// The map list is passed so that users found by global id update the mapped members first,
        /// before any match by Member.Id is tried.
        /// </summary>
        private async Task FillOutExternalUsers(string[] userGuids, List<ProjectShareItem> sharesOfMapUser, List<ProjectShareItem> shareItems)
        {
            if (userGuids != null && userGuids.Any())
            {
                var users = await idsClientGlobalProvider.QueryUserByGuids(userGuids);
                FillOutShareUser(users, sharesOfMapUser, shareItems);
            }
        }

        /// <summary>
        /// For each group id, finds the asset whose GroupId parameter matches it ignoring case and
        /// reads that asset's Name parameter. It then sets the name on the first share with the
        /// same Member.Id. A group that is not found, or has an empty name, leaves the member
        /// unchanged.
        /// </summary>
        private void FillOutShareGroups(string[] groupGuids, List<ProjectShareItem> shareItems, IDSAssets groups)
        {
            if (groupGuids.Any())
            {
                foreach (string groupGuid in groupGuids)
                {
                    // Each asset is a list of name/value parameters, so the match is on the
                    // parameter named GroupId, not on a property.
                    IDSParameterList group = groups.FirstOrDefault(g => g.Any(ge => ge.Name == "GroupId" && string.Equals(ge.Value, groupGuid, StringComparison.OrdinalIgnoreCase)));
                    var groupName = group?.First(g => g.Name == "Name")?.Value;
                    if (!string.IsNullOrEmpty(groupName))
                    {
                        ProjectShareItem found = shareItems.FirstOrDefault(s => string.Equals(s.Member.Id, groupGuid, StringComparison.OrdinalIgnoreCase));
                        if (found != null)
                        {
                            found.Member.Name = groupName;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For each returned user, updates at most one share. It tries a mapped share whose
        /// GlobalId equals the user id, and otherwise the first share whose Member.Id matches
        /// ignoring case. A user with no matching share is skipped.
        /// </summary>
        private void FillOutShareUser(IDS_User[] users, List<ProjectShareItem> sharesOfMapUser, List<ProjectShareItem> shareItems)
        {
            if (users != null && users.Any())
            {
                foreach (IDS_User idsUser in users)
                {
                    var user = new IDSUser(idsUser);
                    // string.Equals without a comparison argument is ordinal and case-sensitive,
                    // unlike the Member.Id match below.
                    ProjectShareItem shareUserMap = sharesOfMapUser?.FirstOrDefault(u => string.Equals(u.Member.GlobalId, idsUser.UserId));
                    if (shareUserMap != null)
                    {
                        FillOutShareUser(shareUserMap.Member, user);
                    }
                    else
                    {
                        ProjectShareItem found = shareItems.FirstOrDefault(s => string.Equals(s.Member.Id, idsUser.UserId, StringComparison.OrdinalIgnoreCase));
                        if (found != null)
                        {
                            FillOutShareUser(found.Member, user);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies the identity profile fields onto the member. GlobalId is overwritten only when
        /// the user reports a non-empty one, so an existing GlobalId survives an empty value.
        /// </summary>
        private void FillOutShareUser(ShareMember shareUser, IDSUser user)
        {
            shareUser.Email = user.Email;
            shareUser.FirstName = user.FirstName;
            shareUser.LastName = user.LastName;
            shareUser.UserName = user.UserName;
            shareUser.DefaultIconBrush = user.DefaultAvatarBrush;
            shareUser.ProfilePictureName = user.ProfilePictureName;

            string globalUserGuid = user.GlobalUserGuid;
            if (!string.IsNullOrEmpty(globalUserGuid))
                shareUser.GlobalId = globalUserGuid;
        }

        /// <summary>
        /// The integer rights are cast to AccessRights. CanEdit is true only when the value equals
        /// AccessRights.Edit exactly, so View or any other value gives false.
        /// </summary>
        private ProjectShareItem CreateShareItem(ACLObject acl, bool isExternalUser, string createdByGUID)
        {
            return new ProjectShareItem(acl)
            {
                AccessRight = (AccessRights)acl.AccessRights,
                CanEdit = acl.AccessRights == (int)AccessRights.Edit,
                LastModifiedAt = acl.LastModifiedAt,
                Member = CreateShareMember(acl, isExternalUser, createdByGUID)
            };
        }

        /// <summary>
        /// The default-ACL form already holds an AccessRight. CanEdit is true only for
        /// AccessRight.AllArea.
        /// </summary>
        private ProjectShareItem CreateShareItem(DefaultAcl acl, bool isExternalUser, string createdByGUID)
        {
            return new ProjectShareItem(acl)
            {
                AccessRight = acl.AccessRights,
                CanEdit = acl.AccessRights == AccessRight.AllArea,
                Member = CreateShareMember(acl, isExternalUser, createdByGUID)
            };
        }

        /// <summary>
        /// Only User members get IsYou, IsOwner and IsExternalUser. IsOwner compares the trustee
        /// with createdByGUID ignoring case. An unlisted trustee type throws, which ends the whole
        /// default-ACL listing.
        /// </summary>
        private ShareMember CreateShareMember(DefaultAcl acl, bool isExternalUser, string createdByGUID)
        {
            switch (acl.TrusteeType)
            {
                case AclTrusteeType.Everyone:
                    return new ShareMember(acl.TrusteeGuid, ShareProjectMemberType.Everyone, false);
                case AclTrusteeType.TeamSpace:
                    return new ShareMember(acl.TrusteeGuid, ShareProjectMemberType.TeamSpace);
                case AclTrusteeType.User:
                    return new ShareMember(acl.TrusteeGuid, ShareProjectMemberType.User)
                    {
                        IsYou = IsYou(acl.TrusteeGuid),
                        IsOwner = string.Equals(createdByGUID, acl.TrusteeGuid, StringComparison.OrdinalIgnoreCase),
                        IsExternalUser = isExternalUser
                    };
                case AclTrusteeType.Group:
                    return new ShareMember(acl.TrusteeGuid, ShareProjectMemberType.Group);
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// The same mapping as the DefaultAcl overload, except that the integer trustee type is
        /// cast to TACLTrusteeType. An unknown value throws ArgumentOutOfRangeException and stops
        /// GetProjectSharesAsync.
        /// </summary>
        private ShareMember CreateShareMember(ACLObject acl, bool isExternalUser, string createdByGUID)
        {
            switch ((TACLTrusteeType)acl.TrusteeType)
            {
                case TACLTrusteeType.Everyone:
                    return new ShareMember(acl.TrusteeGUID, ShareProjectMemberType.Everyone, false);
                case TACLTrusteeType.TeamSpace:
                    return new ShareMember(acl.TrusteeGUID, ShareProjectMemberType.TeamSpace);
                case TACLTrusteeType.User:
                    return new ShareMember(acl.TrusteeGUID, ShareProjectMemberType.User)
                    {
                        IsYou = IsYou(acl.TrusteeGUID),
                        IsOwner = string.Equals(createdByGUID, acl.TrusteeGUID, StringComparison.OrdinalIgnoreCase),
                        IsExternalUser = isExternalUser
                    };
                case TACLTrusteeType.Group:
                    return new ShareMember(acl.TrusteeGUID, ShareProjectMemberType.Group);
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Compares with the connection's current user ignoring case, so guids that differ only in
        /// letter case still count as the same user.
        /// </summary>
        private bool IsYou(string userGuid)
        {
            return string.Equals(connectionProvider.GetUserGuid(), userGuid, StringComparison.OrdinalIgnoreCase);
        }

        #endregion

        /// <summary>
        /// The synchronous preview call runs on the thread pool with an empty second argument, and
        /// only the Data bytes of the result are returned.
        /// </summary>
        public async Task<byte[]> GetPreviewImageAsync(string projectGuid)
        {
            ProjectsClientSM client = clientProvider.GetClient();
            var result = await Task.Run(() => client.GetWIPPreviewFile(projectGuid, string.Empty));
            return result.Data;
        }

        /// <summary>
        /// Maps the extended project record, including creator, modifier and sharing fields. Its
        /// parameters and type go through the parameter overload and the type mapper.
        /// </summary>
        private Project ConvertToDto(Sdk.DxpAppServer.ProjectsProxy.ProjectExt project)
        {
            var name = project.NAME;
            // A project whose NAME is empty, or equals this exact literal, is shown under its HRID
            // instead.
            if (string.IsNullOrEmpty(name) || name == "NameC623975962814A5FAAD7FA1CD85DA0DB")
            {
                name = project.HRID;
            }
            var result = new Project
            {
                GUID = project.GUID,
                HRID = project.HRID,
                NAME = name,
                DESCRIPTION = project.DESCRIPTION,
                LASTMODIFIEDAT = project.LASTMODIFIEDAT,
                CreatorFirstName = project.CreatorFirstName,
                CreatorLastName = project.CreatorLastName,
                CreatorUserName = project.CreatorUserName,
                ModifiedByFirstName = project.ModifiedByFirstName,
                ModifiedByLastName = project.ModifiedByLastName,
                ModifiedByUserName = project.ModifiedByUserName,
                REPOSITORYGUID = project.REPOSITORYGUID,
                REPOSITORYPATH = project.REPOSITORYPATH,
                PROJECTTYPE = project.PROJECTTYPE,
                CREATEDAT = project.CREATEDAT,
                CREATEDBYGUID = project.CREATEDBYGUID,
                LASTMODIFIEDBYGUID = project.LASTMODIFIEDBYGUID,
                ACCESSTYPE = project.ACCESSTYPE,
                SOURCEPROJECTGUID = project.SOURCEPROJECTGUID,
                SHARINGCONTROL = project.SHARINGCONTROL,
                CanShare = project.CanShare,
                CanDownload = project.CanDownload,
                CanUpdateSharingControl = project.CanUpdateSharingControl,
                Parameters = project.Parameters.Select(param => ConvertToDto(param)).ToArray(),
                Type = projectTypeMapper.ToEnum(project.PROJECTTYPE)
            };
            return result;
        }

        /// <summary>
        /// The same conversion as above, plus the vault folder the item was found in.
        /// </summary>
        private Project ConvertToDto(Sdk.DxpAppServer.ProjectsProxy.ProjectExt project, string folderGuid)
        {
            Project result = ConvertToDto(project);
            result.FolderGuid = folderGuid;
            return result;
        }

        /// <summary>
        /// The basic record carries fewer fields. NAME is copied with no HRID fallback, and the
        /// creator, modifier and sharing flags keep their defaults.
        /// </summary>
        private Project ConvertToDto(SdkProject project)
        {
            Project result = new Project
            {
                GUID = project.GUID,
                HRID = project.HRID,
                NAME = project.NAME,
                DESCRIPTION = project.Description,
                LASTMODIFIEDAT = project.LastModifiedAt,
                REPOSITORYGUID = project.RepositoryGUID,
                REPOSITORYPATH = project.RepositoryPath,
                PROJECTTYPE = project.ProjectType,
                CREATEDAT = project.CreatedAt,
                CREATEDBYGUID = project.CreatedByGUID,
                LASTMODIFIEDBYGUID = project.LastModifiedByGUID,
                ACCESSTYPE = project.AccessType,
                SOURCEPROJECTGUID = project.SOURCEPROJECTGUID,
                Parameters = project.Parameters.Select(param => ConvertToDto(param)).ToArray(),
                Type = projectTypeMapper.ToEnum(project.ProjectType)
            };
            return result;
        }

        /// <summary>
        /// PARAMETERSOURCE is cast straight to ProjectParameterSource, so its numeric values must
        /// line up with that enum.
        /// </summary>
        private ManagedProjectParameter ConvertToDto(Sdk.DxpAppServer.ProjectsProxy.PJS_PROJECTPARAMETER param)
        {
            return new ManagedProjectParameter
            {
                ObjectGuid = param.OBJECTGUID,
                ParameterName = param.PARAMETERNAME,
                ParameterSource = (ProjectParameterSource)param.PARAMETERSOURCE,
                ParameterValue = param.PARAMETERVALUE
            };
        }


        /// <summary>
        /// Fetches all listed projects in one batch and keys them by GUID ignoring case;
        /// ToDictionary throws if two returned projects share a key. It then walks the vault items
        /// in their original order and drops any the server did not return. For example, items A, B
        /// and C with projects returned for A and C give [A, C], each carrying its item's folder
        /// GUID.
        /// </summary>
        private List<Project> GetProjectsFromItems(ProjectsClient client, VaultItemList projectItems)
        {
            List<Project> result = new List<Project>();

            var projectGuids = new Sdk.DxpAppServer.ProjectsProxy.ArrayOfString();
            projectGuids.AddRange(projectItems.Select(item => item.GUID));

            Dictionary<string, Sdk.DxpAppServer.ProjectsProxy.ProjectExt> projects =
                client.GetProjectsExtByGuids(projectGuids).ToDictionary(project => project.GUID, project => project, StringComparer.OrdinalIgnoreCase);

            foreach (VaultItem projectItem in projectItems)
            {
                if (projects.TryGetValue(projectItem.GUID, out var project))
                {
                    result.Add(ConvertToDto(project, projectItem.FolderGUID));
                }
            }
            return result;
        }

        #region Search methods

        /// <summary>
        /// Searches on the server when the args allow it. Otherwise it loads every project and
        /// filters them locally.
        /// </summary>
        private FindProjectsResult DoFindProjects(ProjectsClient client, FindProjectsArgs args)
        {
            FindProjectsResult result;
            if (args.IsServerSearchSupported)
            {
                var sps = new ProjectsSearchParams
                {
                    Filter = args.Filter,
                    StartIndex = args.StartIndex,
                    CountPerPage = args.CountPerPage,
                    OrderByAsc = args.OrderByAsc,
                    OrderByField = args.OrderBy,
                    IncludeAccessRights = true
                };

                // The server applies filter, paging and ordering; totalCnt is the full match
                // count, not the page size.
                var global = client.FindProjects(sps, out int totalCnt);
                result = new FindProjectsResult
                {
                    Projects = global.Select(project => ConvertToDto(project)).ToList(),
                    TotalCount = totalCnt
                };
            }
            else
            {
                // A null property never matches. Otherwise the filter must occur in it as a
                // substring, ignoring case.
                bool search(string property)
                {
                    return !(property == null || property.IndexOf(args.Filter, StringComparison.OrdinalIgnoreCase) < 0);
                }

                // A blank filter keeps every project. Otherwise a project matches on HRID, the
                // text of LastModifiedAt, Description or RepositoryPath. StartIndex, CountPerPage
                // and ordering are not applied on this path.
                var allProjects = client.GetProjects().Where(
                    project => string.IsNullOrWhiteSpace(args.Filter) ||
                               search(project.HRID) ||
                               search(project.LastModifiedAt.ToString()) ||
                               search(project.Description) ||
                               search(project.RepositoryPath))
                    .ToList();

                // TotalCount is the size of the filtered list, so it equals the number of projects
                // returned.
                result = new FindProjectsResult
                {
                    Projects = allProjects.Select(project => ConvertToDto(project)).ToList(),
                    TotalCount = allProjects.Count
                };
            }
            return result;
        }

        /// <summary>
        /// Single quotes in the folder id are doubled before it goes into the filter, so folder
        /// "a'b" gives FOLDERGUID = 'a''b'. The filter also keeps only items of the fixed content
        /// type GUID.
        /// </summary>
        private List<Project> GetProjectsInFolder(ProjectsClient client, VaultClientSM vaultClient, string folderGuid)
        {
            var folderFilter = $"FOLDERGUID = '{folderGuid.Replace("'", "''")}' AND " +
                               "CONTENTTYPEGUID = '16C6919C-C9B4-49F1-B756-7133C0A6963D'";

            VaultItemList projectItems =
                vaultClient.GetItems(folderFilter);

            // An empty folder returns an empty list without calling the project service.
            if (projectItems.Any())
            {
                return GetProjectsFromItems(client, projectItems);
            }
            return new List<Project>();
        }

        /// <summary>
        /// The folder condition comes from the ToFilter extension over all the given ids and is
        /// joined to the same content type restriction.
        /// </summary>
        private List<Project> GetProjectsInFolders(ProjectsClient client, VaultClientSM vaultClient, IEnumerable<string> folderGuids)
        {
            var folderFilter = $"{folderGuids.ToFilter("FOLDERGUID")}" +
                               " AND CONTENTTYPEGUID = '16C6919C-C9B4-49F1-B756-7133C0A6963D'";

            VaultItemList projectItems =
                vaultClient.GetItems(folderFilter);

            if (projectItems.Any())
            {
                return GetProjectsFromItems(client, projectItems);
            }
            return new List<Project>();
        }

        /// <summary>
        /// A null parameter array gives null. Otherwise the first parameter whose name matches
        /// ignoring case supplies its SuggestedValue.
        /// </summary>
        private string GetSuggestionValueByParamName(ProjectValidationParameter[] validationParameters, string paramName)
        {
            if (validationParameters == null)
            {
                return null;
            }
            return validationParameters.FirstOrDefault(p => string.Equals(p.Name, paramName, StringComparison.OrdinalIgnoreCase))?.SuggestedValue;
        }

        #endregion

        /// <summary>
        /// Sends the new sharing control value with the global session id.
        /// </summary>
        public async Task UpdateSharingControlAsync(string projectGuid, int projectSharingControl)
        {
            ProjectsClientSM clientProj = clientProvider.GetClient();
            await clientProj.UpdateSharingControl(connectionProvider.GlobalSessionId, projectGuid, projectSharingControl);
        }

        public async Task<Sdk.DxpAppServer.ProjectsProxy.SharingPermission> GetSharingPermissionAsync(string projectGuid)
        {
            ProjectsClientSM clientProj = clientProvider.GetClient();
            return await clientProj.GetSharingPermissionAsync(projectGuid);
        }

        /// <summary>
        /// With advanced sharing support, uses the extended record, which adds the HRID name
        /// fallback and the sharing flags. Otherwise it returns the basic record's fields.
        /// </summary>
        public async Task<Project> GetProjectByGuidAsync(string projectGuid)
        {
            ProjectsClientSM clientProj = clientProvider.GetClient();
            if (connectionProvider.IsAdvancedSharingSupport)
            {
                ProjectExt projectExt = await clientProj.GetProjectExtByGuidAsync(projectGuid);
                return ConvertToDto(projectExt);
            }
            var project = await clientProj.GetProjectByGuidAsync(projectGuid);
            return ConvertToDto(project);
        }

        /// <summary>
        /// The feature check goes through a null-conditional chain, so any missing manager or vault
        /// leaves support false and returns an empty list.
        /// </summary>
        public async Task<List<Project>> GetProjectsFromNonSharedFoldersAsync()
        {
            var projectsFromNonShared = new List<Project>();
            // Only the SearchProjectsInNonSharedFoldersSupport feature flag turns on the server
            // query below.
            bool support = DXP.Edms.GetDxpServerManager()?.GetEnterpriseVault()?.IsFeatureSupported("SearchProjectsInNonSharedFoldersSupport") == true;
            if (support)
            {
                var client = clientProvider.GetClient();

                var response = await client.FindProjectsInNonSharedFoldersAsync();
                projectsFromNonShared = response.Body.FindProjectsInNonSharedFoldersResult.Select(project => ConvertToDto(project)).ToList();
            }
            return projectsFromNonShared;
        }

        /// <summary>
        /// Builds share items for the default ACL. The current user is the creator, so a User entry
        /// for that user is marked both owner and you. Unlike GetProjectSharesAsync, the user and
        /// group lookups run one after the other.
        /// </summary>
        public async Task<List<ProjectShareItem>> GetDefaultProjectAclAsync()
        {
            ProjectsClientSM client = clientProvider.GetClient();
            // A null client returns null rather than an empty list.
            if (client == null) return null;

            DefaultAclHolder projectShareData = client.GetDefaultAcl();
            var acls = new List<ProjectShareItem>();
            List<string> listOfUserGuids = new List<string>();
            List<string> listOfGroupGuids = new List<string>();

            var currentUserGuid = connectionProvider.GetUserGuid();

            // The current user is always looked up, even when the default ACL has no entry for
            // them. Without a matching share item that result is skipped.
            listOfUserGuids.Add(currentUserGuid);

            // Every default entry is treated as internal, and only User and Group ids are
            // collected for lookup.
            foreach (DefaultAcl acl in projectShareData.DefaultAcls.ToList())
            {
                ProjectShareItem projectShareItem = CreateShareItem(acl, false, currentUserGuid);
                acls.Add(projectShareItem);
                switch (projectShareItem.Member.MemberType)
                {
                    case ShareProjectMemberType.User:
                        listOfUserGuids.Add(projectShareItem.Member.Id);
                        break;
                    case ShareProjectMemberType.Group:
                        listOfGroupGuids.Add(projectShareItem.Member.Id);
                        break;
                }
            }

            //fills users
            await FillOutUsers(listOfUserGuids.ToArray(), acls);
            // Group names are filled only after the user lookup completes.
            await FillOutGroups(listOfGroupGuids.ToArray(), acls);

            return acls;
        }
    }
}
