/*
 * Declares where comment features get facts about login, servers and workspaces. It supplies the
 * available workspace connections, feature availability flags, session, user and organization ids,
 * service URLs, and a ConnectionState for each project.
 */
using System;
using System.Collections.Generic;

namespace Melnotro.Comments.Contracts
{
    public interface IUserConnectionsProvider
    {
        IEnumerable<IWorkspaceConnectionInfo> GetAvailableWorkspaceConnectionsInfo();

        /// <summary>
        /// Pair with GetAvailableWorkspaceConnectionsInfo to learn when the list can be read.
        /// </summary>
        event EventHandler AvailableWorkspaceConnectionsLoaded;
        
        /// <summary>
        /// Returns Global Connection Id of the focused workspace.
        /// </summary>
        string GetConnectedWorkspaceGuid();

        /// <summary>
        /// These workspace queries take a project vault guid, while GetFocusedProjectVaultHRID
        /// needs none.
        /// </summary>
        bool GetIsWorkspace(string projectVaultGuid);

        /// <summary>
        /// Get Human Readable Id for Workspace with guid.
        /// </summary>
        string GetWorkspaceHRID(string projectVaultGuid);

        string GetFocusedProjectVaultHRID();

        bool IsWorkspacesLoaded { get; }
        bool IsCurrentConnectionWorkspace { get; }
        bool IsCommentsFeatureSupported { get; }

        bool IsInvitationFeatureSupported { get; }

        bool IsLightWeightTasksFeatureAvailable { get; }

        bool IsGeneralTasksFeatureAvailable { get; }

        /// <summary>
        /// Besides the yes or no answer, featureState receives a state string for the given
        /// document kind.
        /// </summary>
        bool IsCommentsFeatureAvailableForDocument(string documentKind, out string featureState);

        bool IsLoggedIn { get; }

        bool IsConnectedToServer { get; }

        string GetFreeDocumentsProjectID();

        string GetGlobalIDsServiceUrl();

        string GetSharingServiceUrl();

        string GetGlobalSessionID();

        string GetLoggedInUserOrganizationID();

        /// <summary>
        /// Returns several ids for the logged-in user as an array, unlike the single-id getters
        /// next to it.
        /// </summary>
        string[] GetLoggedInUserIDs();

        string GetPortalUserID();

        string GetServerUserID();

        string GetServerOrganizationGuid();

        /// <summary>
        /// Returns one ConnectionState value for the given project.
        /// </summary>
        ConnectionState GetState(IProjectInfo projectInfo);
    }

}
