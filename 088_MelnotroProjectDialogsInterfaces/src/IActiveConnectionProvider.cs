/*
 * Contract for the current server and workspace connection. It exposes connection and login state,
 * identity GUIDs and session ids, service URL getters, capability flags, and commands to sign in,
 * sign out, sign up and log in to a workspace or on-prem server. It extends IDisposable, so
 * whoever holds an instance disposes it.
 */
using Melnotro.ProjectDialogs.Interfaces.Dto;
using System;

namespace Melnotro.ProjectDialogs.Interfaces
{
    public interface IActiveConnectionProvider : IDisposable
    {
        /// <summary>
        /// Every event uses EventHandler&lt;EventArgs&gt; and carries no data, so a handler must
        /// re-read this provider's members to see the new state.
        /// </summary>
        event EventHandler<EventArgs> OnPortalLoggedIn;
        event EventHandler<EventArgs> OnPortalLoggedOut;
        event EventHandler<EventArgs> OnDxpServerConnectChanged;
        event EventHandler<EventArgs> OnProjectCreationTakenOver;
        event EventHandler<EventArgs> OnWorkspacesLoaded;
        event EventHandler<EventArgs> OnRetrievedOperatorAccount;
        event EventHandler<EventArgs> OnVersionControlAddedRepositoryNotFromUI;
        event EventHandler<EventArgs> OnActivateWorkspaiceWaitError;

        string GetWorkspaceHostUrl();
        bool IsAllowedMelnotroCloud { get; }
        string VaultGuid { get; }
        string ServerOrganizationGuid { get; }
        string AccountGuid { get; }
        string GlobalSessionId { get; }
        string GloblUserGuid { get; }
        bool IsConnected { get; }
        bool LoggedIn { get; }
        string GetSharingServiceUrl();
        string GetSharingServiceSoapUrl();
        string GetIdsServiceUrl();
        string GetSystemSessionId();
        void ForceLoadWorkspaces();
        string GetGlobalIdsServiceUrl();
        string GetA365ValidateSessionTemplateUrl();
        string GetA365InviteToTeamTemplateUrl();
        string GetA365UploadsUrl();
        string GetInvitationServiceUrl();
        string GetProjectServiceUrl();
        string GetVaultServiceUrl();
        string GetProjectUIUrl();
        string GetServerName();
        string GetServerGuid();
        string GetUserGuid();
        string GetUserFullName();
        void AddNewWorkspace();
        bool HasWorkspace();
        bool IsWipSharingSupport { get; }
        bool IsInvitationSupport { get; }
        bool IsWorkspace { get; }
        bool IsAdvancedSharingSupport { get; }
        bool IsShareToOrganizationSupport { get; }
        /// <summary>
        /// Workspaces and AFS servers come back in the same WorkspaceConnectionInfo shape;
        /// GetConnectedWorkspaceInfo returns a single entry of that type.
        /// </summary>
        WorkspaceConnectionInfo[] GetWorkspaces();
        WorkspaceConnectionInfo[] GetAfsServers();
        /// <summary>
        /// LoginToWorkspace takes a single id, while LoginOnPremServer needs both a vault GUID and
        /// an HRID.
        /// </summary>
        void LoginToWorkspace(string workspaceId);
        void LoginOnPremServer(string vaultGuid, string vaultHrid);
        void SignIn();
        void SignOut();
        void LoginWithUI();
        bool GetIsExtendedProjectSearchSupported();
        bool GetIsSimpleSyncSupported();
        void SignUp();
        void OpenMy365Uploads();
        void OpenUrlByCurrentUser(string url);
        WorkspaceConnectionInfo GetConnectedWorkspaceInfo();
        string AccountOrganizationName { get; }
        /// <summary>
        /// Unlike the IsWorkspace property, this takes a vault GUID argument.
        /// </summary>
        bool GetIsWorkspace(string vaultGuid);
    }
}
