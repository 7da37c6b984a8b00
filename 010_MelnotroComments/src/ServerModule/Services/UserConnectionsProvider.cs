/*
 * Answers questions about portal sign-in, the server connection, the available workspaces and
 * vault features by querying the host's AFS manager, server manager and helpers on every call,
 * caching nothing. Server-dependent values check IsServerConnected first and give null or false
 * while disconnected. Portal-dependent values check IsLoggedIn the same way. GetState combines
 * these checks into a single connection state for a project.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DXP;
using Melnotro.Comments.Contracts;
using Melnotro.Comments.Contracts.Model;
using Melnotro.Comments.Helpers;
using Rt_EDMS;

namespace Melnotro.Comments.ServerModule.Services
{
  /// <summary>
  /// The user's sign-in, server connection and feature support, read from the host's portal and
  /// server manager each time they are asked for.
  /// </summary>
  public class UserConnectionsProvider : IUserConnectionsProvider
  {
    /// <summary>
    /// Names passed to the vault feature check; each is reported supported only while a server is
    /// connected.
    /// </summary>
    private const string CommentsFeature = "Comments";
    private const string InvitationFeature = "CommentsInvitation";
    private const string LightWeightTasksFeature = "LightWeightTasks";
    private const string GeneralTasksFeature = "GeneralTasks";

    public event EventHandler AvailableWorkspaceConnectionsLoaded;

    /// <summary>
    /// Read again on every access; the manager may be null, so every use below goes through
    /// null-conditional calls.
    /// </summary>
    private static IEDMS_AFSManager AfsManager => EDP.Utils.GetAFSManager();

    /// <summary>
    /// Null while disconnected, so GetEnterpriseVault is only called on a connected server manager.
    /// </summary>
    private static IEDMS_Vault ConnectedVault => IsServerConnected ? Edms.GetDxpServerManager().GetEnterpriseVault() : null;

    private static bool IsServerConnected => Edms.IsConnectedToServer();

    /// <summary>
    /// The workspaces and on-premises servers the user can sign in to.
    /// </summary>
    public IEnumerable<IWorkspaceConnectionInfo> GetAvailableWorkspaceConnectionsInfo()
    {
      // Workspaces come first and are typed Afs, then on-premises servers typed Custom. A null
      // manager or list adds nothing. ToList reads everything now, so the result reflects the
      // state at call time.
      return GetVaults(AfsManager?.GetWorkspaces()).Select(v => CreateConnectionInfo(v, WorkspaceConnectionType.Afs))
        .Concat(GetVaults(AfsManager?.GetOnPremServers()).Select(v => CreateConnectionInfo(v, WorkspaceConnectionType.Custom)))
        .ToList();
    }

    public string GetConnectedWorkspaceGuid() => ConnectedVault?.GetVaultGUID();

    public bool GetIsWorkspace(string projectVaultGuid)
    {
      // A GUID whose vault is not installed, or a null AFS manager, gives false.
      var vault = EdpHelper.GetInstalledVaultByGUID(projectVaultGuid);
      return vault != null && (AfsManager?.IsWorkspace(vault) ?? false);
    }

    public string GetWorkspaceHRID(string projectVaultGuid) => EdpHelper.GetInstalledVaultByGUID(projectVaultGuid)?.GetHRID();

    /// <summary>
    /// Feeds the focused project's vault GUID into GetWorkspaceHRID; with no focused project the
    /// GUID passed is null.
    /// </summary>
    public string GetFocusedProjectVaultHRID() => GetWorkspaceHRID(DxpHelper.GetFocusedProject()?.DM_VaultGUID());

    public bool IsWorkspacesLoaded => AfsManager?.GetIsWorkspacesLoaded() ?? false;

    /// <summary>
    /// The type pattern also rejects a null vault, so IsWorkspace is never called while
    /// disconnected.
    /// </summary>
    public bool IsCurrentConnectionWorkspace => ConnectedVault is IEDMS_Vault vault && (AfsManager?.IsWorkspace(vault) ?? false);

    public bool IsCommentsFeatureSupported => IsFeatureSupported(CommentsFeature);

    public bool IsInvitationFeatureSupported => IsFeatureSupported(InvitationFeature);

    public bool IsLightWeightTasksFeatureAvailable => IsFeatureSupported(LightWeightTasksFeature);

    /// <summary>
    /// General tasks also need the lightweight-tasks feature; when that is absent, the general
    /// feature is not queried.
    /// </summary>
    public bool IsGeneralTasksFeatureAvailable => IsLightWeightTasksFeatureAvailable && IsFeatureSupported(GeneralTasksFeature);

    /// <summary>
    /// Comments need a document kind and a server that supports them.
    /// </summary>
    public bool IsCommentsFeatureAvailableForDocument(string documentKind, out string featureState)
    {
      // The document check comes first, so an empty kind reports "No document" even when the
      // server lacks comments support.
      if (string.IsNullOrEmpty(documentKind))
      {
        featureState = "No document";
        return false;
      }

      if (!IsCommentsFeatureSupported)
      {
        featureState = "Comments are not supported by the connected server";
        return false;
      }

      // featureState is null exactly when the method returns true.
      featureState = null;
      return true;
    }

    public bool IsLoggedIn => DxpHelper.IsLoggedIn;

    public bool IsConnectedToServer => IsServerConnected;

    public string GetFreeDocumentsProjectID() => DxpHelper.GetFreeDocumentsProjectID();

    /// <summary>
    /// Service URLs and the session id are asked for only while signed in to the portal; otherwise
    /// they are null.
    /// </summary>
    public string GetGlobalIDsServiceUrl() => IsLoggedIn ? DxpHelper.GetPRT_GlobalServiceUrl("IDSServiceUrl") : null;

    public string GetSharingServiceUrl() => IsLoggedIn ? DxpHelper.GetPRT_GlobalServiceUrl("SharingServiceUrl") : null;

    public string GetGlobalSessionID() => IsLoggedIn ? DxpHelper.GetGlobalSessionID() : null;

    /// <summary>
    /// The organization is the server user's domain, so it needs the server connection, not the
    /// portal sign-in.
    /// </summary>
    public string GetLoggedInUserOrganizationID() => IsServerConnected ? GetServerOrganizationGuid() : null;

    /// <summary>
    /// The portal user id and the server user id, each only while signed in to it.
    /// </summary>
    public string[] GetLoggedInUserIDs() => new[] { GetPortalUserID(), GetServerUserID() };

    public string GetPortalUserID() => IsLoggedIn ? GlobalVars.Portal.OperatorGUID() : null;

    /// <summary>
    /// GetUserInfo may return null, and the GUID and domain are null then too.
    /// </summary>
    public string GetServerUserID() => IsServerConnected ? Edms.GetDxpServerManager().GetUserInfo()?.GetGUID() : null;

    public string GetServerOrganizationGuid() => IsServerConnected ? Edms.GetDxpServerManager().GetUserInfo()?.GetDomain() : null;

    /// <summary>
    /// A project on the connected server, or one shared with the user while signed in, is
    /// Connected; an offline project is OfflineMode.
    /// </summary>
    public ConnectionState GetState(IProjectInfo projectInfo)
    {
      // The checks run in order and the first match wins. Example: an online managed project that
      // is not shared, with the server disconnected and the portal signed in, gives
      // NotConnectionToWorkspace.
      if (projectInfo == null)
      {
        return ConnectionState.NoProjectSelected;
      }
      if (projectInfo.IsOffline)
      {
        return ConnectionState.OfflineMode;
      }
      if (string.IsNullOrEmpty(projectInfo.ManagedProjectGUID))
      {
        return ConnectionState.LocalProject;
      }
      // A shared project depends only on portal sign-in, not on the server connection.
      if (projectInfo.IsSharedWithMe)
      {
        return IsLoggedIn ? ConnectionState.Connected : ConnectionState.NoLoggedIn;
      }
      if (!IsServerConnected)
      {
        return IsLoggedIn ? ConnectionState.NotConnectionToWorkspace : ConnectionState.NoLoggedIn;
      }

      // A server is connected, but the project is Connected only if that server is the project's
      // own.
      return DxpHelper.IsConnectedToProjectServer(projectInfo.ServerGUID) ? ConnectionState.Connected : ConnectionState.NotConnectionToWorkspace;
    }

    private static bool IsFeatureSupported(string featureName) => IsServerConnected && DxpHelper.IsVaultFeatureSupported(featureName);

    /// <summary>
    /// Lazily yields only the list entries that are vaults, skipping other objects; a null list
    /// yields nothing.
    /// </summary>
    private static IEnumerable<IEDMS_Vault> GetVaults(IEDMS_ObjectList list)
    {
      if (list == null)
      {
        yield break;
      }

      for (var i = 0; i < list.Count; i++)
      {
        if (list.Get(i) is IEDMS_Vault vault)
        {
          yield return vault;
        }
      }
    }

    private static IWorkspaceConnectionInfo CreateConnectionInfo(IEDMS_Vault vault, WorkspaceConnectionType type)
    {
      // The HRID, GUID and host name are read once when the info is created and do not follow
      // later changes.
      return new WorkspaceConnectionInfo(vault.GetHRID(), vault.GetVaultGUID(), type, vault.GetHostName());
    }
  }
}
