using DXP;
using Melnotro.Comments.Contracts;
using Melnotro.Comments.Contracts.DataProvider;
using Melnotro.Comments.Helpers;

namespace Melnotro.Comments.ServerModule.Settings
{
  /// <summary>
  /// Service addresses and sessions for a project. A project on the connected server uses that
  /// server's discovery service and session; a project shared with the user, or on no connected
  /// server, uses the portal's global services and session.
  /// </summary>
  public class ProjectSettings : IProjectSettings
  {
    public string GetCommentServiceUrl(IProjectInfo project) => GetServiceUrl(project, "COMMENTS", "CommentsServiceUrl");

    public string GetIDSServiceUrl(IProjectInfo projectInfo) => GetServiceUrl(projectInfo, "IDS", "IDSServiceUrl");

    public string GetLwTaskServiceUrl(IProjectInfo project) => GetServiceUrl(project, "LWTASKS", "LwTasksServiceUrl");

    public string GetProjectsServiceUrl(IProjectInfo projectInfo)
    {
      return UsesServer(projectInfo)
        ? Edms.GetDxpServerManager().GetDiscoveryService()?.ProjectsServiceUrl()
        : DxpHelper.GetPRT_GlobalServiceUrl("ProjectsServiceUrl");
    }

    public string GetSessionId(IProjectInfo project)
    {
      return UsesServer(project) ? Edms.GetDxpServerManager().GetSessionID() : DxpHelper.GetGlobalSessionID();
    }

    /// <summary>
    /// The thread's page on the server's projects web UI.
    /// </summary>
    public string GetCommentThreadLink(IProjectInfo project, string selectedThreadID)
    {
      return $"{GetServiceUrl(project, "PROJECTSUI", "ProjectsUIServiceUrl")?.TrimEnd('/')}/{project?.ManagedProjectGUID}/comments/{selectedThreadID}";
    }

    public string GetProjetLwTaskLink(IProjectInfo project, string lwtaskID)
    {
      return $"{GetServiceUrl(project, "PROJECTSUI", "ProjectsUIServiceUrl")?.TrimEnd('/')}/{project?.ManagedProjectGUID}/tasks/{lwtaskID}";
    }

    private static string GetServiceUrl(IProjectInfo project, string serviceName, string globalServiceName)
    {
      return UsesServer(project)
        ? Edms.GetDxpServerManager().GetDiscoveryService()?.GetServiceURL(serviceName)
        : DxpHelper.GetPRT_GlobalServiceUrl(globalServiceName);
    }

    private static bool UsesServer(IProjectInfo project)
    {
      return project?.IsSharedWithMe != true && DxpHelper.IsConnectedToProjectServer(project?.ServerGUID);
    }
  }
}
